/*
 * Makes sure a directory exists at the given root, with an access list that grants access only to
 * LocalSystem and the built-in Administrators group. CreateDirectoryIfNotExist checks the path and
 * calls CreateDirectory only when nothing is there. An existing directory keeps whatever
 * permissions it already has.
 */
using System;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;

namespace Cyvavo.TimeLimits.Server
{
    public class SecureStorage
    {
        private string root;
        public SecureStorage(string root)
        {
            if (root == null)
            {
                throw new ArgumentNullException();
            }

            this.root = root;
        }

        public void CreateDirectoryIfNotExist()
        {
            if (File.Exists(root))
            {
                // Yes, there is a file there and we cannot work properly...
                throw new InvalidOperationException();
            }

            if (!Directory.Exists(root))
            {
                CreateDirectory();
            }
        }

        private void CreateDirectory()
        {
            DirectorySecurity sec = new DirectorySecurity();
            // Inherited rules are dropped, so only the accounts below have access.
            sec.SetAccessRuleProtection(true, false);

            WellKnownSidType[] securedIdentities = new WellKnownSidType[2] {
                WellKnownSidType.LocalSystemSid,
                WellKnownSidType.BuiltinAdministratorsSid};

            foreach (WellKnownSidType sidType in securedIdentities)
            {
                // Each rule grants full control, and through both inheritance flags it reaches
                // subfolders and files created inside.
                sec.AddAccessRule(new FileSystemAccessRule(
                    new SecurityIdentifier(sidType, null),
                    FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
            }

            // The access list is passed in at creation rather than set afterwards.
            Directory.CreateDirectory(root, sec);
        }
    }
}

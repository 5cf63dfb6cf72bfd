using Cyvavo.TimeLimits.Common;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public class Mirror : IMirror
    {
        public Account CurrentIdentity()
        {
            // Disposed after use; the Account keeps the SecurityIdentifier.
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                // The SID comes from the account name (identity.User is not in Mono).
                // IsInRole checks the current token; under UAC a non-elevated admin session
                // usually reports false here.
                return new Account(NetworkApi.LookupSecurityId(identity.Name), identity.Name, principal.IsInRole(WindowsBuiltInRole.Administrator));
            }
        }
    }
}

/*
 * Loads and stores the current user's child options through the service. Open reads the whole
 * service state and picks the entry keyed by the caller's security identifier, and Save hands the
 * options back to the service. Each call opens and disposes its own connection.
 */
using System.Security.Principal;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    public class ChildOptionsPersister : IPersister<ChildOptions>
    {
        public ChildOptions Open()
        {
            using (ServiceConnection connection = new ServiceConnection())
            {
                SecurityIdentifier sid = new ClientCommon.Mirror().CurrentIdentity().SecurityId;
                ServiceState state = connection.Service.GetState();

                ChildOptions options;
                // When the service holds no entry for this user, a new default ChildOptions is
                // returned instead of null, so callers need no null check.
                if (!state.ChildOptionsCollection.TryGetValue(sid, out options)) { options = new ChildOptions(); }
                return options;
            }
        }

        public void Save(ChildOptions options)
        {
            using (ServiceConnection connection = new ServiceConnection())
            {
                connection.Service.SetChildOptions(options);
            }
        }
    }
}

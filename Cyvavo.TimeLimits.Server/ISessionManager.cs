using System;
using System.ServiceProcess;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Defines an object which monitor session startup and shutdown.
    /// </summary>
    /// <remarks>
    /// Using this object, it is possible to be notified of such events. Events are generated based
    /// on the <see cref="SessionChangeReason"/> enum. Implementers are entirely free as to how
    /// they generate notification, but usually, it is expected that events WILL be raised when one of
    /// the <see cref="ProcessSessionChange"/> method is called. It is assumed that it remains 
    /// the same way in originals <see cref="ServiceBase"/> implementation is published.
    /// </remarks>
    public interface ISessionManager
    {
        /// <summary>
        /// Raised when a session starts, usually from a ProcessSessionChange call.
        /// </summary>
        event EventHandler<SessionManagerSessionStartedEventArgs> SessionStarted;

        event EventHandler SessionStopped;

        SecurityIdentifier CurrentUser { get; }

        /// <summary>
        /// Ends the current user's session; true logs off, false only disconnects.
        /// </summary>
        void DisconnectCurrentUser(bool logOff);

        /// <summary>
        /// Fed from the service's session change notifications; changeSession is the Terminal
        /// Services session id.
        /// </summary>
        void ProcessSessionChange(SessionChangeReason changeReason, uint changeSession);

        /// <summary>
        /// Fed from the service's power notifications.
        /// </summary>
        void ProcessPowerChange(PowerBroadcastStatus powerChangeStatus);
    }
}

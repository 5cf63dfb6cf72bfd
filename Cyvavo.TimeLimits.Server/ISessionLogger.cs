using System;
using System.Security.Principal;

using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Defines a object which can monitor a session (Terminal Services session) and log activity
    /// into a <see cref="History"/> object.
    /// </summary>
    /// <remarks>
    /// Such object are expected to be auto-updating themselves at a regular interval. This
    /// period is controled through <see cref="AutomaticUpdateFrequency"/>. It is
    /// expected that the user will not call any public method of this interface in order
    /// to trigger such update.
    /// </remarks>
    public interface ISessionLogger : IDisposable
    {
        /// <summary>
        /// Gets the current history.
        /// </summary>
        /// <returns>
        /// A <see cref="History"/> object containing
        /// data relative ot amount of time elapsed in this session.
        /// </returns>
        History History();

        /// <summary>
        /// Specifies who use the session. This must always be called right after session creation (ie.
        /// the WTS_SESSION_INIT process event).
        /// </summary>
        /// <remarks>
        /// There will be problem only if the wrong security ID is provided, for the sake of statistics.
        /// All restrictions will be applied on the logged session, whatever the user is.
        /// </remarks>
        void StartRecording(SecurityIdentifier securityID);

        /// <summary>
        /// Gets the frequency of performed automatic updates.
        /// </summary>
        /// <remarks>
        /// This value doesn't neccessarly reflect the decision data taken by caller. If you wish to be notified
        /// of time elapsed (to trigger appropriate restrictions, for example),
        /// make sure to subscribe to corresponding events. As the date and time
        /// for event triggering change (when new sessions are started or terminated, for example),
        /// other objects you register to may change. <see cref="ISessionLogger"/> makes sure
        /// that you are notified even in such cases.
        /// </remarks>
        TimeSpan AutomaticUpdateFrequency { get; }

        /// <summary>
        /// Stop recording once <see cref="StartRecording"/> was called. It has no effect
        /// if it wasn't called or if it wasn't aftewards.
        /// </summary>
        void StopRecording();
    }
}

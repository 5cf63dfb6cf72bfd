using System;
using System.Security.Principal;

using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Define an object which monitor an established Terminal Services sessions and provide
    /// events when they start and stop.
    /// </summary>
    public interface ISessionTimer : IDisposable
    {
        /// <summary>
        /// Provide disconnect capability to object using this one.
        /// </summary>
        /// <param name="delay">How much time before disconnect. 0 if immediately.</param>
        /// <param name="logOff">True to log off the user instead of disconnecting.</param>
        void Disconnect(TimeSpan delay, bool logOff);

        /// <summary>
        /// Abort a pending disconnection initiated according to <see cref="Disconnect"/> member. Has no
        /// effect if no disconnect was already planned.
        /// </summary>
        void AbortScheduledDisconnect();

        /// <summary>
        /// If a disconnect is pending, tell when. If no disconnect is planned, the method returns <see langword="null"/>.
        /// </summary>
        DateTime? DisconnectAt { get; }

        /// <summary>
        /// Triggered when a session is started.
        /// </summary>
        event EventHandler<SessionTimerEventArgs> SessionStarted;

        /// <summary>
        /// Triggered when a session is stopped.
        /// </summary>
        event EventHandler<SessionTimerEventArgs> SessionStopped;

        /// <summary>
        /// Gets the history of the session.
        /// </summary>
        /// <returns>The <see cref="History"/> of the session, or <see langword="null"/> if no pending history is available.</returns>
        History History();
    }
}

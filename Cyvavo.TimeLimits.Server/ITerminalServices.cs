using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Defines an object to interface with Terminal Services API.
    /// </summary>
    public interface ITerminalServices
    {
        /// <summary>
        /// Switch to the specified console session.
        /// </summary>
        bool SwitchUser(uint sessionId);

        /// <summary>
        /// Gets the Id of an "invalid" session.
        /// </summary>
        uint InvalidSessionId { get; }

        /// <summary>
        /// Safely logoff the session id.
        /// </summary>
        /// <param name="sessionId">Id of session to log off. Obtain through some other means.</param>
        /// <returns>True if successful. False otherwise.</returns>
        bool LogOff(uint sessionId);

        /// <summary>
        /// Gets the Terminal Services session id of the current console session.
        /// </summary>
        uint GetConsoleSessionId();

        /// <summary>
        /// Gets the security ID corresponding the a session ID.
        /// </summary>
        SecurityIdentifier GetSecurityIDFromSessionID(uint sessionId);
    }
}

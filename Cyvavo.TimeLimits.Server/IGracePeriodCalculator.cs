using System;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Tracks sign-ins per user to work out how long a user may stay signed in after running out of
    /// time.
    /// </summary>
    public interface IGracePeriodCalculator
    {
        /// <summary>
        /// Record the sign-in of a user at the specified time.
        /// </summary>
        /// <param name="user">Security identifier (SID) of the user.</param>
        /// <param name="signIn">Time of the sign-in.</param>
        void RecordSignIn(SecurityIdentifier user, DateTime signIn, bool isOutOfTime);

        /// <summary>
        /// Time allowed between sign-in and forced disconnect.
        /// </summary>
        TimeSpan GracePeriod { get; }
    }
}

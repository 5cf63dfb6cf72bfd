using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Tells who the client calling the service is.
    /// </summary>
    public interface IClientIdentity
    {
        /// <summary>
        /// Returns the <see cref="Account"/> of the client.
        /// </summary>
        /// <returns>The client's <see cref="Account"/>, or <see langword="null"/> when the client is not known.</returns>
        Account GetAccount();
    }
}

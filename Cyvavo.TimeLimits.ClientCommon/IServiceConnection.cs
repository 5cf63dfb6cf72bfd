using System;

namespace Cyvavo.TimeLimits.ClientCommon
{
    /// <summary>
    /// Disposing the connection ends access to Service, so callers should wrap it in using.
    /// </summary>
    public interface IServiceConnection : IDisposable
    {
        Cyvavo.TimeLimits.Common.ITimeLimitService Service { get; }
    }
}

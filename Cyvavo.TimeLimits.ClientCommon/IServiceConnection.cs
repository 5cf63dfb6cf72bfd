/*
 * Pairs an ITimeLimitService with IDisposable, so the connection's lifetime ends when Dispose is
 * called.
 */
using System;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public interface IServiceConnection : IDisposable
    {
        ITimeLimitService Service { get; }
    }
}

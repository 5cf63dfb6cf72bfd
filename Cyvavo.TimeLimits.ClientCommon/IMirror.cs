/*
 * Declares a single call that returns the current identity as an Account.
 */
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public interface IMirror
    {
        Account CurrentIdentity();
    }
}

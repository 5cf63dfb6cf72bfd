/*
 * Event data that hands subscribers the History passed to its constructor.
 */
using System; 
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server 
{
    public class SessionTimerEventArgs : EventArgs 
    { 
        public SessionTimerEventArgs(History history) 
        { 
            History = history; 
        } 

        /// <summary>
        /// The private setter means only this class can replace the reference after construction.
        /// </summary>
        public History History { get; private set; } 
    }
}

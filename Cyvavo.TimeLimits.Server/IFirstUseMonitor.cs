using System;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Provides service for monitoring first use of the product.
    /// </summary>
    public interface IFirstUseMonitor
    {
        /// <summary>
        /// Gets the date of first usage of the product.
        /// </summary>
        /// <returns>
        /// The first usage or <see langword="null"/> if the product has never been used.
        /// </returns>
        DateTime? GetFirstUse();

        /// <summary>
        /// Record the use of the product. Used internally to determine start time of the trial.
        /// </summary>
        void RecordFirstUse();
    }
}

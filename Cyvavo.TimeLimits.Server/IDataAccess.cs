using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Defines object which can provide data access for objects wishing to persist themselves of their child.
    /// </summary>
    public interface IDataAccess
    {
        /// <summary>
        /// Raw data access to the <see cref="LimitsCollection"/> business class.
        /// </summary>
        /// <remarks>
        /// If nothing is found, the method must return one with each slot containing
        /// unlimited allocations.
        /// </remarks>
        IPersister<LimitsCollection> Limits { get; }

        /// <summary>
        /// Persisted usage history per user; the session logger fills History objects of this type.
        /// </summary>
        IPersister<History> History { get; }

        /// <summary>
        /// Stored product key, checked through the product key validator to obtain the license.
        /// </summary>
        IPersister<ProductKey> ProductKey { get; }

        /// <summary>
        /// Per-parent and per-child option sets, plus machine-wide options, each read and saved
        /// separately.
        /// </summary>
        IPersister<ParentOptionsCollection> ParentOptionsCollection { get; }

        IPersister<ChildOptionsCollection> ChildOptionsCollection { get; }

        IPersister<GlobalOptions> GlobalOptions { get; }
    }
}

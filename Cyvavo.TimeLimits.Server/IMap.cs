namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Methods to convert objects between a business object and a
    /// generated data DAL object.
    /// </summary>
    /// <remarks>
    /// This was intended for automated use by the data access layer
    /// and should not otherwise be used.
    /// </remarks>
    public interface IMap<TData, TBizObject>
    {
        /// <summary>
        /// Create a default business object representing the initial
        /// state of the system.
        /// </summary>
        TBizObject Default();

        /// <summary>
        /// Creates a generated data DAL object from a pure business object.
        /// </summary>
        TData ConvertToData(TBizObject bizObject);

        /// <summary>
        /// Creates a business object given a generated data DAL object.
        /// </summary>
        TBizObject ConvertToBizObject(TData data);
    }
}

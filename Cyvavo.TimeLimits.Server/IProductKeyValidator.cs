using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Defines method by which product keys can be validated
    /// and the product license retrieved.
    /// </summary>
    public interface IProductKeyValidator
    {
        /// <summary>
        /// Checks a stored key and returns the license it grants.
        /// </summary>
        ProductLicense Validate(ProductKey key);
    }
}

/*
 * Maps account security identifiers to their Limits, keyed by a serializable form of the
 * identifier. The protected constructor lets the map be rebuilt by serialization. Find returns a
 * caller-supplied default instead of throwing when an account has no entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
    /// <summary>
    /// A collection of limits and date-based overrides.
    /// </summary>
    [Serializable]
    public class LimitsCollection : Dictionary<SecurityIdSerializable, Limits>
    {
        public LimitsCollection() : base()
        {
        }

        protected LimitsCollection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Find the limits associated with the given account.
        /// </summary>
        public Limits Find(SecurityIdentifier securityId, Limits defaultIfMissing)
        {
            if (securityId == null)
            {
                throw new ArgumentNullException("securityIdentifier");
            }

            Limits limits;

            if (TryGetValue(securityId, out limits))
            {
                return limits;
            }

            // The default is returned as given and is not added to the collection.
            return defaultIfMissing;
        }
    }
}

/*
 * Maps serializable account security identifiers to ParentOptions; the protected constructor
 * supports rebuilding it through serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cyvavo.TimeLimits.Common
{
    [Serializable]
    public class ParentOptionsCollection : Dictionary<SecurityIdSerializable, ParentOptions>
    {
        public ParentOptionsCollection() : base()
        {
        }

        protected ParentOptionsCollection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

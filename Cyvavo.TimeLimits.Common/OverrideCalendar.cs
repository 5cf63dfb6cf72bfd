/*
 * Maps dates to that day's override limits; Calculator treats any date present as an override day.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cyvavo.TimeLimits.Common
{
    [Serializable]
    public class OverrideCalendar : Dictionary<Date, OverrideLimits>
    {
        public OverrideCalendar() : base()
        {
        }

        protected OverrideCalendar(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

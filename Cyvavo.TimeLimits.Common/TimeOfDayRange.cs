/*
 * Holds a span of time within one day, checked on construction, with value equality on both ends
 * and a readable label. An end of exactly one day stands for the midnight that closes the day, so
 * 0 to 24 hours covers the whole day.
 */
using System;
using System.Linq;

namespace Cyvavo.TimeLimits.Common {
    /// <summary>
    /// Represents a range of time, such as from 8a to 10p.
    /// </summary>
    public class TimeOfDayRange : IEquatable<TimeOfDayRange> {
        public TimeSpan From { get; private set; }
        public TimeSpan To { get; private set; }

        /// <summary>
        /// Accepts only 0 &lt;= from &lt; to &lt;= 24 hours. For example, 8h to 22h is valid, while
        /// 22h to 8h, 8h to 8h, a negative start or an end past one day throws
        /// ArgumentOutOfRangeException, so ranges never wrap across midnight.
        /// </summary>
        public TimeOfDayRange( TimeSpan from, TimeSpan to ) {
            bool invalidRange =
                from < TimeSpan.Zero || to > TimeSpan.FromDays( 1 ) || // out of bounds
                to == from || from > to;

            if ( invalidRange ) {
                throw new ArgumentOutOfRangeException();
            }

            this.From = from;
            this.To = to;
        }

        public override int GetHashCode() {
            return From.GetHashCode() ^ To.GetHashCode();
        }

        /// <summary>
        /// Both ends at the day's limits give "All day". For example, 0 to 8h gives "Midnight - "
        /// followed by the short time of 8h in the current culture.
        /// </summary>
        public override string ToString() {
            bool fromMid = this.From == TimeSpan.Zero;
            bool toMid = this.To == TimeSpan.FromDays( 1 );

            if ( fromMid && toMid ) {
                return "All day";
            }

            // Adding the offset to a fixed date makes a DateTime that can be formatted as a
            // culture-specific short time; only the time part shows.
            string from = fromMid ? "Midnight" : new DateTime( 2000, 1, 1 ).Add( this.From ).ToShortTimeString();
            string to = toMid ? "Midnight" : new DateTime( 2000, 1, 1 ).Add( this.To ).ToShortTimeString();
            return String.Format( "{0} - {1}", from, to );
        }

        public bool Equals( TimeOfDayRange other ) {
            return this == other;
        }

        public override bool Equals( object obj ) {
            return obj is TimeOfDayRange other && this == other;
        }

        /// <summary>
        /// Both null are equal and one null is unequal; otherwise both From and To must match.
        /// </summary>
        public static bool operator ==( TimeOfDayRange a, TimeOfDayRange b ) {
            bool aIsNull = Object.ReferenceEquals( a, null );
            bool bIsNull = Object.ReferenceEquals( b, null );

            if ( aIsNull && bIsNull ) {
                return true;
            }

            if ( aIsNull ^ bIsNull ) {
                return false;
            }

            return a.From == b.From && a.To == b.To;
        }

        public static bool operator !=( TimeOfDayRange a, TimeOfDayRange b ) {
            return !( a == b );
        }
    }

}

/*
 * Holds a daily time allowance as a whole number of minutes from 0 to 1440, checked in the
 * constructor so every value built through it stays in that range. The two ends carry meaning:
 * 1440 reads as no limit and 0 as no time allowed at all. Equality, hashing and text all use the
 * minute count alone, and implicit conversions let a limit stand in directly for an int or a
 * TimeSpan.
 */
using System;

namespace Cyvavo.TimeLimits.Common
{
    [System.Serializable]
    public struct DurationLimit : IEquatable<DurationLimit>
    {
        public const int MinutesInDay = 1440;
        private readonly int totalMinutes;

        /// <param name="totalMinutes">between 0 and <see cref="MinutesInDay"/> inclusive</param>
        public DurationLimit(int totalMinutes)
        {
            // Both bounds are inclusive, so 0 and 1440 pass while -1 or 1441 throws.
            if (totalMinutes < 0 || totalMinutes > MinutesInDay) { throw new ArgumentOutOfRangeException(); }
            this.totalMinutes = totalMinutes;
        }

        /// <summary>
        /// Built fresh on each read and equal by value to any other 1440-minute limit.
        /// </summary>
        public static DurationLimit Unlimited { get { return new DurationLimit(DurationLimit.MinutesInDay); } }

        public int TotalMinutes { get { return totalMinutes; } }

        /// <remarks>true if <see cref="TotalMinutes"/> equals <see cref="MinutesInDay"/></remarks>
        public bool IsUnlimited { get { return totalMinutes == MinutesInDay; } }

        /// <remarks>true if <see cref="TotalMinutes"/> equals zero</remarks>
        public bool BlocksEntireDay { get { return totalMinutes == 0; } }

        public bool Equals(DurationLimit other)
        {
            return this == other;
        }

        public override bool Equals(object otherObject)
        {
            return otherObject is DurationLimit other && this == other;
        }

        public static bool operator ==(DurationLimit a, DurationLimit b)
        {
            return a.totalMinutes == b.totalMinutes;
        }

        public static bool operator !=(DurationLimit a, DurationLimit b)
        {
            return !(a == b);
        }

        public static implicit operator int(DurationLimit durationLimit)
        {
            return durationLimit.totalMinutes;
        }

        public static implicit operator TimeSpan(DurationLimit durationLimit)
        {
            // For example a limit of 90 minutes converts to a TimeSpan of 1 hour 30 minutes.
            return TimeSpan.FromMinutes(durationLimit.totalMinutes);
        }

        public override int GetHashCode()
        {
            // The minute count is unique per value, so it serves directly as the hash.
            return totalMinutes;
        }

        public override string ToString()
        {
            return totalMinutes.ToString();
        }
    }
}

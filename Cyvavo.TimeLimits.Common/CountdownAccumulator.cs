using System;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// Joins day-by-day answers into one time until disconnect. Each day is given as the time from
	/// its start (the sign-in, then each local midnight) until its limit; a day allowed to its end
	/// carries on into the next.
	/// </summary>
	public class CountdownAccumulator
	{
		private DateTime dayStartUtc;
		private readonly Date lastDateInclusive;
		private TimeSpan total = TimeSpan.Zero;

		public CountdownAccumulator(DateTime signInUtc, Date lastDateInclusive)
		{
			if (signInUtc.Kind != DateTimeKind.Utc)
			{
				throw new ArgumentOutOfRangeException("signInUtc", "Must be UTC");
			}
			this.dayStartUtc = signInUtc;
			this.lastDateInclusive = lastDateInclusive;
		}

		/// <summary>
		/// Returns null while the allowed time runs on to the next day; the time until disconnect
		/// once a limit is met; a negative time (until allowed again) when the first day is already
		/// blocked; MaxValue when no limit is met by the last date searched.
		/// </summary>
		public TimeSpan? Add(TimeSpan untilLimit)
		{
			var local = dayStartUtc.ToLocalTime();
			var dayEndUtc = local.Date.AddDays(1).ToUniversalTime();
			var untilDayEnd = dayEndUtc - dayStartUtc;

			if (untilLimit <= TimeSpan.Zero)
			{
				return total > TimeSpan.Zero ? total : untilLimit;
			}

			if (untilLimit < untilDayEnd)
			{
				return total + untilLimit;
			}

			total += untilDayEnd;
			dayStartUtc = dayEndUtc;
			if (((Date)local).CompareTo(lastDateInclusive) >= 0)
			{
				return TimeSpan.MaxValue;
			}
			return null;
		}
	}
}

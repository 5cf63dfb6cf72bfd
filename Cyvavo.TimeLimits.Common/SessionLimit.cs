/*
 * Describes how long a session may run and how long the following break lasts, both in whole
 * minutes. The constructor only accepts 1 to 1440 for each, so a field can only be zero in
 * default(SessionLimit), and the getters then report the recommended 60 and 15 minutes. Equality,
 * hashing and the TimeSpan properties all go through those getters, so a default value equals
 * Recommended.
 */
using System;

namespace Cyvavo.TimeLimits.Common
{
	[Serializable]
	public struct SessionLimit : IEquatable<SessionLimit>
	{
		public const int MaximumLengthMinutes = 1440;

		public const int MaximumBreakMinutes = 1440;

		public const int RecommendedLength = 60;

		public const int RecommendedBreak = 15;

		private int lengthUnsafe;

		private int breakUnsafe;

		public SessionLimit(int lengthMinutes, int breakMinutes)
		{
			// Zero is rejected here because a stored zero means unset; 1440 minutes is a full day.
			if (lengthMinutes > MaximumLengthMinutes || lengthMinutes <= 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (breakMinutes > MaximumBreakMinutes || breakMinutes <= 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			lengthUnsafe = lengthMinutes;
			breakUnsafe = breakMinutes;
		}

		public static SessionLimit Recommended => new SessionLimit(RecommendedLength, RecommendedBreak);

		public int BreakMinutes
		{
			get
			{
				if (breakUnsafe == 0)
				{
					return RecommendedBreak;
				}
				return breakUnsafe;
			}
		}

		public int LengthMinutes
		{
			get
			{
				if (lengthUnsafe == 0)
				{
					return RecommendedLength;
				}
				return lengthUnsafe;
			}
		}

		public TimeSpan LengthTimeSpan => TimeSpan.FromMinutes(LengthMinutes);

		public TimeSpan BreakTimeSpan => TimeSpan.FromMinutes(BreakMinutes);

		public override string ToString()
		{
			return $"Length:{LengthMinutes} Break:{BreakMinutes}";
		}

		public override int GetHashCode()
		{
			// Sum of both minutes; swapped pairs such as 60/15 and 15/60 share a hash but still
			// compare unequal.
			return LengthMinutes + BreakMinutes;
		}

		public bool Equals(SessionLimit other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is SessionLimit other && this == other;
		}

		public static bool operator ==(SessionLimit a, SessionLimit b)
		{
			return a.LengthMinutes == b.LengthMinutes && a.BreakMinutes == b.BreakMinutes;
		}

		public static bool operator !=(SessionLimit a, SessionLimit b)
		{
			return !(a == b);
		}
	}
}

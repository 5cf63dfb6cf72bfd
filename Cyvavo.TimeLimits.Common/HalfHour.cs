using System;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// Represents a 30 minute interval in a day, can be used as an index.
	/// </summary>
	public struct HalfHour : IEquatable<HalfHour>
	{
		public const int HoursInDay = 24;
		public const int MinutesInHalfHour = 30;
		public const int HalfHoursInDay = HoursInDay * 2;
		public const int MaxHalfHourIndex = HalfHoursInDay - 1;

		/// <summary>
		/// Always within 0..MaxHalfHourIndex (0..47); both constructors enforce this.
		/// </summary>
		readonly int index;

		/// <summary>
		/// Create a HalfHour object.
		/// </summary>
		/// <param name="index">Integer that represents how many half hour blocks have elapsed since the start of the day.</param>
		public HalfHour(int index)
		{
			if (index > MaxHalfHourIndex)
				throw new ArgumentOutOfRangeException ("index", index, "The half hour index value is too large.");
			if (index < 0)
				throw new ArgumentOutOfRangeException ("index", index, "The half hour index value is too small.");

			this.index = index;
		}

		/// <summary>
		/// Create a HalfHour object.
		/// </summary>
		/// <param name="timeOfDay">A timespan that is from 0 (midnight) to 24 hours.</param>
		public HalfHour(TimeSpan timeOfDay)
		{
			if (timeOfDay < TimeSpan.Zero || timeOfDay >= TimeSpan.FromDays (1))
				throw new ArgumentOutOfRangeException ();

			// Seconds are truncated, then minutes are divided down. Example: 13:45:59 gives 825
			// minutes, so index 27, whose StartInclusive is 13:30.
			var minutes = (int) timeOfDay.TotalMinutes;
			this.index = minutes / MinutesInHalfHour;
		}

		public TimeSpan StartInclusive
		{
			get { return TimeSpan.FromMinutes (this.index * MinutesInHalfHour); }
		}

		public int Index
		{
			get { return index; }
		}

		public bool Equals (HalfHour other)
		{
			return other.index == this.index;
		}

		/// <summary>
		/// Create 48 HalfHour times and emit them one at a time to a provided callback.
		/// </summary>
		/// <param name="action">The method that is to accept each HalfHour time.</param>
		public static void ForEach (Action<HalfHour> action)
		{
			if (action == null)
				throw new ArgumentNullException();

			for (int i = 0; i < HalfHoursInDay; i++)
				action (new HalfHour (i));
		}

		/// <summary>
		/// Indicates whether this instance and a specified object are equal.
		/// </summary>
		/// <param name="otherObject">An object to compare, or null.</param>
		/// <returns>True if the object is a HalfHour with the same index.</returns>
		public override bool Equals (object otherObject)
		{
			if (otherObject is HalfHour other)
			{
				return this .index == other.index;
			}

			return false;
		}

		public static bool operator == (HalfHour a, HalfHour b)
		{
			return a.index == b.index;
		}

		public static bool operator != (HalfHour a, HalfHour b)
		{
			return a.index != b.index;
		}

		/// <summary>
		/// Lets a HalfHour be used directly as an array index 0..47.
		/// </summary>
		public static implicit operator int (HalfHour halfHour)
		{
			return halfHour.index;
		}

		public static implicit operator TimeSpan (HalfHour halfHour)
		{
			return halfHour.StartInclusive;
		}

		public override int GetHashCode()
		{
			return this.index .GetHashCode();
		}

		public override string ToString()
		{
			return this .index.ToString();
		}
	}
}

/*
 * An inclusive span between two instants, kept internally in UTC so comparisons are unaffected by
 * the local offset and daylight-saving changes. Factory methods build local calendar days and
 * weeks and iterate over hours, days or weeks from a starting point; set operations test touching,
 * overlap, intersection and union. Inputs with Unspecified Kind are rejected throughout, while
 * DateTime.MinValue and MaxValue are relabelled Utc without conversion so they stay open-ended
 * bounds.
 */
using System;
using System.Collections.Generic;

namespace Cyvavo.TimeLimits.Common
{
	[Serializable]
	public struct TimeRange : IEquatable<TimeRange>, IComparable<TimeRange>
	{
		private readonly DateTime start;

		private readonly DateTime end;

		/// <summary>
		/// Spans every representable instant, for use as an unbounded range.
		/// </summary>
		private static readonly TimeRange max = new TimeRange(DateTime.MinValue, DateTime.MaxValue);

		public TimeRange(DateTime start, DateTime end)
		{
			// The extremes are only relabelled Utc, never converted, so they keep their exact
			// value.
			if (start == DateTime.MinValue)
			{
				this.start = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
			}
			else if (start == DateTime.MaxValue)
			{
				this.start = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
			}
			else
			{
				if (start.Kind == DateTimeKind.Unspecified)
				{
					throw new ArgumentOutOfRangeException("start", "The start date must be Local or Utc");
				}
				this.start = start.ToUniversalTime();
			}
			if (end == DateTime.MinValue)
			{
				this.end = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
			}
			else if (end == DateTime.MaxValue)
			{
				this.end = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
			}
			else
			{
				if (end.Kind == DateTimeKind.Unspecified)
				{
					throw new ArgumentOutOfRangeException("end", "The end date must be Local or Utc");
				}
				this.end = end.ToUniversalTime();
			}
			// Checked after conversion to UTC, so a local end that precedes the start in real
			// time, which a daylight-saving fall-back can produce, is refused.
			if (this.start > this.end)
			{
				throw new ArgumentException("The start date must be on or before the end date. Daylight savings?");
			}
		}

		public static TimeRange DayOf(DateTime value)
		{
			if (value.Kind == DateTimeKind.Unspecified)
			{
				throw new ArgumentOutOfRangeException("value", "Must be Local or Utc");
			}
			value = value.ToLocalTime();
			// Runs from local midnight to the next local midnight; after conversion to UTC the
			// span is 24 hours on most days but 23 or 25 across a daylight-saving change.
			return new TimeRange(value.Date, value.Date.AddDays(1.0));
		}

		public static TimeRange WeekOf(DateTime value, DayOfWeek weekStartsOn)
		{
			if (value.Kind == DateTimeKind.Unspecified)
			{
				throw new ArgumentOutOfRangeException("value", "Must be Local or Utc");
			}
			value = value.ToLocalTime().Date;
			// Steps back at most six days; e.g. a Wednesday with weeks starting Monday steps back
			// two days to Monday.
			while (value.DayOfWeek != weekStartsOn)
			{
				value = value.AddDays(-1.0);
			}
			return new TimeRange(value, value.AddDays(7.0));
		}

		public static IEnumerable<TimeRange> GetHoursInDay(DateTime value)
		{
			if (value.Kind == DateTimeKind.Unspecified)
			{
				throw new ArgumentOutOfRangeException("value", "Must be local or Utc");
			}
			TimeRange dayRange = DayOf(value);
			// Counts real hours from the UTC span, so a 25-hour day yields 25 ranges and a 23-hour
			// day 23; each hour is added to the UTC start, so none repeats or is skipped.
			int hoursInDay = (int)dayRange.Duration.TotalHours;
			int hourIndex = 0;
			while (hourIndex < hoursInDay)
			{
				DateTime startOfHour = dayRange.Start.AddHours(hourIndex);
				DateTime endOfHour = startOfHour.AddHours(1.0);
				yield return new TimeRange(startOfHour, endOfHour);
				hourIndex++;
			}
		}

		public static IEnumerable<TimeRange> GetWeeks(DateTime start, DayOfWeek weekStartsOn, int count, bool inFuture)
		{
			// Because this is an iterator, these argument checks run only when enumeration begins,
			// not at the call.
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (start.Kind == DateTimeKind.Unspecified)
			{
				throw new ArgumentOutOfRangeException();
			}
			start = start.ToLocalTime();
			TimeRange week = WeekOf(start, weekStartsOn);
			while (count-- > 0)
			{
				yield return week;
				if (inFuture)
				{
					// One day past the end, or before the start, lands inside the neighbouring
					// week, which WeekOf then snaps to its first day.
					week = WeekOf(week.End.ToLocalTime().AddDays(1.0), weekStartsOn);
				}
				else
				{
					week = WeekOf(week.Start.ToLocalTime().AddDays(-1.0), weekStartsOn);
				}
			}
		}

		public static IEnumerable<TimeRange> GetWeeksInFuture(DateTime start, DayOfWeek weekStartsOn, int count)
		{
			return GetWeeks(start, weekStartsOn, count, true);
		}

		public static IEnumerable<TimeRange> GetWeeksInPast(DateTime start, DayOfWeek weekStartsOn, int count)
		{
			return GetWeeks(start, weekStartsOn, count, false);
		}

		public static IEnumerable<TimeRange> GetDays(DateTime start, int count, bool inFuture)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (start.Kind == DateTimeKind.Unspecified)
			{
				throw new ArgumentOutOfRangeException();
			}
			start = start.ToLocalTime();
			TimeRange day = DayOf(start);
			while (count-- > 0)
			{
				yield return day;
				if (inFuture)
				{
					// Twelve hours past the end, or before the start, lands well inside the
					// neighbouring day even when that day is 23 or 25 hours long, so DayOf picks
					// it out without skipping or repeating a day.
					day = DayOf(day.End.ToLocalTime().AddHours(12.0));
				}
				else
				{
					day = DayOf(day.Start.ToLocalTime().AddHours(-12.0));
				}
			}
		}

		public static IEnumerable<TimeRange> GetDaysInFuture(DateTime start, int count)
		{
			return GetDays(start, count, true);
		}

		public static IEnumerable<TimeRange> GetDaysInPast(DateTime start, int count)
		{
			return GetDays(start, count, false);
		}

		public static TimeRange Max => max;

		public DateTime Start => start;

		public DateTime End => end;

		public TimeSpan Duration => end - start;

		public bool Touches(DateTime pointInTime)
		{
			if (pointInTime == DateTime.MinValue)
			{
				pointInTime = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
			}
			else if (pointInTime == DateTime.MaxValue)
			{
				pointInTime = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
			}
			else
			{
				if (pointInTime.Kind == DateTimeKind.Unspecified)
				{
					throw new ArgumentOutOfRangeException("pointInTime", "The value must be Local or Coordinated Universal Time (UTC).");
				}
				pointInTime = pointInTime.ToUniversalTime();
			}
			// Both ends are inclusive, so a range touches its own start and end.
			return pointInTime >= start && pointInTime <= end;
		}

		public bool Intersects(TimeRange other)
		{
			// Two ranges overlap exactly when one contains the other's start; ranges that only
			// share an endpoint, like consecutive days, count as intersecting.
			if (!Touches(other.start))
			{
				return other.Touches(start);
			}
			return true;
		}

		public TimeRange? Intersection(TimeRange other)
		{
			DateTime laterStart = ((start > other.start) ? start : other.start);
			DateTime earlierEnd = ((end < other.end) ? end : other.end);
			// Ranges sharing only an endpoint give a zero-length intersection; disjoint ones give
			// null.
			if (!(laterStart <= earlierEnd))
			{
				return null;
			}
			return new TimeRange(laterStart, earlierEnd);
		}

		public TimeRange? Union(TimeRange other)
		{
			// Only overlapping or touching ranges merge; a gap between them yields null rather
			// than a range covering the gap.
			if (Intersects(other))
			{
				return new TimeRange((start < other.start) ? start : other.start, (end > other.end) ? end : other.end);
			}
			return null;
		}

		public override int GetHashCode()
		{
			return start.GetHashCode() ^ end.GetHashCode();
		}

		public override string ToString()
		{
			return $"{start:G} - {end:G}";
		}

		public bool Equals(TimeRange other)
		{
			return this == other;
		}

		public override bool Equals(object otherObject)
		{
			return otherObject is TimeRange timeRange && this == timeRange;
		}

		public static bool operator ==(TimeRange a, TimeRange b)
		{
			return a.start == b.start && a.end == b.end;
		}

		public static bool operator !=(TimeRange a, TimeRange b)
		{
			return !(a == b);
		}

		public int CompareTo(TimeRange other)
		{
			// Orders by start only, so ranges with the same start compare as 0 even when their
			// ends differ and == is false.
			return Comparer<DateTime>.Default.Compare(start, other.start);
		}
	}
}

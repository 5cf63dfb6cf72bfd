/*
 * Keeps one account's usage sessions as a sorted list of time ranges, keyed by start time. Add
 * merges any range that intersects the new one, so stored sessions are ordered by start and do not
 * overlap. Invert, FindCumulativeUsage and FilterOutFuture depend on that ordering.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Security.Permissions;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
	[Serializable]
	public class UsageLog : IEnumerable<TimeRange>
	{
		/// <summary>
		/// The SID is the only input to GetHashCode.
		/// </summary>
		SecurityIdSerializable securityIdSerializable;
		SortedList<DateTime, TimeRange> sessions;

		public UsageLog (SecurityIdentifier securityId)
		{
			if (securityId == null)
				throw new ArgumentNullException ();

			securityIdSerializable = securityId;
			sessions = new SortedList<DateTime, TimeRange> ();
		}

		public int Count { get { return sessions .Count; } }

		public UsageLog Clone ()
		{
			Contract .Ensures (Contract .Result<UsageLog> () != null);

			var result = (UsageLog)this .MemberwiseClone ();
			// MemberwiseClone shares the SID holder, but the session list is copied so that
			// changes to the clone leave this log untouched.
			result .sessions = new SortedList<DateTime, TimeRange> (this .sessions);
			return result;
		}

		public override int GetHashCode ()
		{
			return securityIdSerializable .GetHashCode ();
		}

		public TimeRange? FindFirst (Predicate<TimeRange> match)
		{
			foreach (var range in this)
				if (match (range))
					return range;

			return null;
		}

		public void Invert ()
		{
			// The boundaries run MinValue, s1.Start, s1.End, …, sn.End, MaxValue, so each even-odd
			// pair is a gap. For example, one session 2:00–3:00 becomes MinValue–2:00 and
			// 3:00–MaxValue. A gap of zero length, such as a session that starts at MinValue, is
			// dropped.
			var boundaries = new List<DateTime> ();
			boundaries .Add (DateTime .MinValue);

			foreach (var item in sessions .Values)
			{
				boundaries .Add (item .Start);
				boundaries .Add (item .End);
			}

			boundaries .Add (DateTime .MaxValue);
			sessions .Clear ();

			for (int i = 0; i < boundaries .Count; i += 2)
			{
				var range = new TimeRange (boundaries [i], boundaries [i + 1]);
				if (range .Duration != TimeSpan .Zero)
					Add (range);
			}
		}

		public DateTime? FindCumulativeUsage (TimeSpan total)
		{
			foreach (var item in this)
			{
				// This counts all usage up to the end of this session.
				var used = Total (new TimeRange (DateTime .MinValue, item .End));
				if (used >= total)
				{
					// The excess used − total is trimmed back from this session's end. For
					// sessions 1:00–2:00 and 3:00–4:00 with total 90 minutes, the first gives 60,
					// which is too little, and the second gives 120, so the result is 4:00 − 120 +
					// 90 = 3:30.
					return item .End - used + total;
				}
			}

			return null;
		}

		public void Filter (TimeRange bounds, bool removeEmptyRanges)
		{
			var oldList = new List<TimeRange> (sessions .Values);
			sessions .Clear ();

			foreach (var range in oldList)
			{
				// Each session is clipped to bounds, and a session outside them yields null and is
				// dropped.
				var clipped = bounds .Intersection (range);
				if (clipped == null)
					continue;

				if (removeEmptyRanges)
				{
					if (clipped .Value .Duration == TimeSpan .Zero)
						continue;
				}

				sessions .Add (clipped .Value .Start, clipped.Value);
			}
		}

		/// <param name="now">The current time.</param>
		public void FilterOutFuture (DateTime now)
		{
			// DateTime.MinValue and MaxValue are meaningless for logic that
			// checks DateTimeKind, so special case them out.
			if (now == DateTime .MinValue)
				now = DateTime .SpecifyKind (DateTime .MinValue, DateTimeKind .Utc);
			else if (now == DateTime .MaxValue)
				now = DateTime .SpecifyKind (DateTime .MaxValue, DateTimeKind .Utc);
			else if (now .Kind != DateTimeKind .Utc)
				throw new ArgumentOutOfRangeException ("now", "Must be UTC");

			if (sessions .Count > 0)
			{
				// Because sessions do not overlap, the last one by start also ends last, so
				// clipping is needed only when it reaches past now.
				var latest = sessions .Values [sessions .Count - 1];
				if (latest .End > now)
				{
					var allPast = new TimeRange (DateTime .MinValue, now);
					Filter (allPast, removeEmptyRanges: true);
				}
			}
		}

		/// <summary>Returns the ordered list of usage sesions.</summary>
		/// <param name="index">The zero-based list index of the usage session.</param>
		/// <value>The time ranges that occur between session start and session end.</value>
		public TimeRange this[int index]
		{
			get { return sessions.Values[index]; }
		}

		public SecurityIdentifier SecurityId
		{
			get { return securityIdSerializable.SecurityId; }
		}

		public void Add (TimeRange range)
		{
			// The loop walks backward so that RemoveAt leaves the lower indices valid. Each
			// intersecting session is absorbed into range, which grows as it goes.
			for (int i = sessions .Count - 1; i >= 0; i--)
				if (sessions .Values [i] .Intersects (range))
				{
					range = range .Union (sessions .Values [i]) .Value;
					sessions .RemoveAt (i);
				}

				// This runs once, after the loop, and stores the merged range.
				sessions .Add (range .Start, range);
		}

		public void Add (DateTime start, DateTime end)
		{
			Add (new TimeRange (start, end));
		}

		public TimeSpan Total (TimeRange filter)
		{
			var result = TimeSpan.Zero;
			foreach (var range in sessions.Values)
			{
				// Only the part of each session that falls inside filter is counted.
				if (range.Intersects(filter))
					result += range.Intersection(filter).Value.Duration;
			}
			return result;
		}

		public IEnumerator<TimeRange> GetEnumerator()
		{
			foreach (var range in sessions.Values)
				yield return range;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}

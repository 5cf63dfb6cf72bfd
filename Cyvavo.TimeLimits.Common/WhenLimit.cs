/*
 * Holds one status per half-hour of a day in an array indexed by HalfHour.Index, and raises
 * Changed on every write through either indexer. Queries scan that array: FindNextTime walks
 * forward from a time of day, FindRanges chains FindNextTime calls to split the day into runs, and
 * ToString formats the Allowed runs. FindNextDate steps a UTC instant forward half an hour at a
 * time, reads the local half-hour each step, and uses Calculator to turn a matching local block
 * start back into UTC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Cyvavo.TimeLimits.Common
{
    [Serializable]
    public class WhenLimit : IEnumerable<KeyValuePair<HalfHour, WhenLimitStatus>>
    {
        private WhenLimitStatus[] status;

        /// <summary>
        /// Used only by Clone, which sets status itself; on its own this constructor leaves status
        /// null.
        /// </summary>
        private WhenLimit() { }        

        public WhenLimit(WhenLimitStatus defaultValue)
        {
            status = new WhenLimitStatus[HalfHour.HalfHoursInDay];
            
            HalfHour.ForEach(halfHour =>
                status[halfHour.Index] = defaultValue);
        }

        public WhenLimitStatus this[HalfHour halfHour]
        {
            get
            {
                return status[halfHour.Index];
            }
            set
            {
                status[halfHour.Index] = value;
                // Changed fires on every set, even when the value is unchanged, so FillFrom raises
                // one event per half-hour.
                OnHalfHourChanged(new WhenLimitChangedEventArgs(halfHour, value));
            }
        }

        /// <summary>
        /// Builds a HalfHour from the index so both indexers share one path, including the Changed
        /// event.
        /// </summary>
        public WhenLimitStatus this[int halfHourIndex]
        {
            get
            {
                return this[new HalfHour(halfHourIndex)];
            }
            set
            {
                this[new HalfHour(halfHourIndex)] = value;
            }
        }

        public event EventHandler<WhenLimitChangedEventArgs> Changed;
        protected virtual void OnHalfHourChanged(WhenLimitChangedEventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        /// <summary>
        /// Copies the status array, so edits to the clone do not reach this instance; Changed
        /// subscribers are not carried over.
        /// </summary>
        public WhenLimit Clone()
        {
            return new WhenLimit()
            {
                status = (WhenLimitStatus[])status.Clone()
            };
        }

        public bool HasLimit
        {
            get
            {
                foreach (WhenLimitStatus x in status)
                {
                    if (x == WhenLimitStatus.Blocked)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Any status other than Allowed counts as blocking here, while HasLimit looks only for
        /// Blocked.
        /// </summary>
        public bool BlocksEntireDay
        {
            get
            {
                foreach (WhenLimitStatus x in status)
                {
                    if (x == WhenLimitStatus.Allowed)
                        return false;
                }
                return true;
            }
        }

        public void FillFrom(WhenLimit source)
        {
            // Rejects null before any slot is written, so a failed call leaves this instance
            // unchanged.
            if (source == null)
                throw new ArgumentNullException();

            HalfHour.ForEach(halfHour =>
                this[halfHour] = source[halfHour]);
        }

        /// <summary>
        /// Returns null if this WhenLimit contains no blocks of the given status at or after the given time.
        /// </summary>
        public TimeSpan? FindNextTime(WhenLimitStatus statusToFind, TimeSpan onOrAfter)
        {
            if (onOrAfter >= TimeSpan.FromDays(1) || onOrAfter < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException("timeOfDay");

            // Later matches return the start of their half-hour, but a match in the caller's own
            // half-hour keeps the exact time; for example, 10:10 stays 10:10 if its slot matches.
            int first = new HalfHour(onOrAfter).Index;
            for (int i = first; i <= HalfHour.MaxHalfHourIndex; i++)
            {
                if (status[i] == statusToFind)
                {
                    if (i == first)
                        return onOrAfter;
                    else
                        return new HalfHour(i).StartInclusive;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null if no block of the given status is found before the next local day.
        /// </summary>
        public DateTime? FindNextDate(WhenLimitStatus statusToFind, DateTime onOrAfterUtc)
        {
            if (onOrAfterUtc.Kind != DateTimeKind.Utc)
                throw new ArgumentOutOfRangeException("onOrAfterUtc", "Must be universal time");

            DateTime iUtc = onOrAfterUtc;
            HalfHour iLocalHalfHour;
            DateTime iLocalDate;

            do
            {
                // Local time is recomputed on each step, so a daylight-saving shift changes which
                // half-hour is read rather than being skipped over.
                DateTime iLocal = iUtc.ToLocalTime();
                iLocalHalfHour = new HalfHour(iLocal.TimeOfDay);
                if (status[iLocalHalfHour] == statusToFind)
                {
                    // this block matches
                    if (iUtc == onOrAfterUtc)
                    {
                        // no adjustment necessary
                        return onOrAfterUtc;
                    }
                    else
                    {
                        // round to block boundary
                        Calculator c = new Calculator();
                        // Of the two UTC candidates, the first is taken when iUtc is less than 30
                        // minutes after it, otherwise the second.
                        DateTime[] utcPair = c.ToUniversalTime(iLocal.Date.Add(iLocalHalfHour.StartInclusive));
                        if ((iUtc - utcPair[0]) < TimeSpan.FromMinutes(30))
                            return utcPair[0];
                        else
                            return utcPair[1];
                    }
                }

                // this block does not match - move on to the next block
                iUtc += TimeSpan.FromMinutes(30);
                // The loop ends once stepping reaches the next local date, so only the rest of the
                // starting local day is searched.
                iLocalDate = iUtc.ToLocalTime().Date;
            }
            while (iLocalDate == onOrAfterUtc.ToLocalTime().Date);

            // couldn't find a matching time until the following day
            return null;
        }

        /// <summary>
        /// Returns all ranges of the given status.
        /// </summary>
        public List<TimeOfDayRange> FindRanges(WhenLimitStatus statusToFind)
        {
            List<TimeOfDayRange> result = new List<TimeOfDayRange>();
            TimeSpan? next = TimeSpan.Zero;
            while (next != null)
            {
                // find the range's start time
                next = FindNextTime(statusToFind, next.Value);
                if (next != null)
                {
                    // find the range's end time
                    TimeSpan? end = FindNextTime(statusToFind == WhenLimitStatus.Allowed ? WhenLimitStatus.Blocked : WhenLimitStatus.Allowed, next.Value);
                    result.Add(new TimeOfDayRange(next.Value, end == null ? TimeSpan.FromDays(1) : end.Value));
                    // Example: Allowed from 0 to 8h and Blocked after that; FindRanges(Allowed)
                    // adds [0, 8h), then searching for Allowed from 8h returns null and the loop
                    // ends.
                    next = end;
                }
            }

            return result;
        }

        public override string ToString()
        {
            // BlocksEntireDay is checked first, and an all-Allowed day yields "Any time"; only
            // mixed days reach the range listing.
            if (BlocksEntireDay)
                return "All hours are blocked";
            if (!HasLimit)
                return "Any time";

            StringBuilder sb = new StringBuilder();
            FindRanges(WhenLimitStatus.Allowed).ForEach(delegate(TimeOfDayRange range)
            {
                // Separates the Allowed ranges with "; ".
                if (sb.Length > 0)
                    sb.Append("; ");
                sb.Append(range.ToString());
            });
            return sb.ToString();
        }

        public IEnumerator<KeyValuePair<HalfHour, WhenLimitStatus>> GetEnumerator()
        {
            // Yields pairs in index order from 0 to MaxHalfHourIndex, reading each one through the
            // indexer.
            for (int i = 0; i <= HalfHour.MaxHalfHourIndex; i++)
            {
                HalfHour h = new HalfHour(i);
                yield return new KeyValuePair<HalfHour, WhenLimitStatus>(h, this[h]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

using System;
using System.Linq;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// One account's limits: a typical week plus one-day overrides.
	/// </summary>
	[Serializable]
	public class Limits
	{
		public Limits()
		{
			DurationLimit = new DurationLimitWeek();
			WhenLimit = new WhenLimitWeek();
			SessionLimit = SessionLimit.Recommended;
			WeekHours = 14;
			OverrideCalendar = new OverrideCalendar();
		}

		public bool DurationLimitIsEnforced { get; set; }

		public DurationLimitWeek DurationLimit { get; private set; }

		public bool SessionLimitIsEnforced { get; set; }

		public SessionLimit SessionLimit { get; set; }

		public bool WhenLimitIsEnforced { get; set; }

		public WhenLimitWeek WhenLimit { get; private set; }

		public bool WeekHoursIsEnforced { get; set; }

		/// <summary>
		/// Hours allowed in one week, counted from GlobalOptions.WeekStartsOn.
		/// </summary>
		public int WeekHours { get; set; }

		public OverrideCalendar OverrideCalendar { get; private set; }

		/// <summary>
		/// The day's override when there is one, else a new copy of the typical limits for that day
		/// of the week.
		/// </summary>
		public OverrideLimits GetLimitsByDate(Date date)
		{
			OverrideLimits result;
			if (OverrideCalendar.TryGetValue(date, out result))
				return result;

			var day = date.StartLocal.DayOfWeek;
			result = new OverrideLimits
			{
				DurationLimitIsEnforced = DurationLimitIsEnforced,
				DurationLimit = DurationLimit[day],
				SessionLimitIsEnforced = SessionLimitIsEnforced,
				SessionLimit = SessionLimit,
				WhenLimitIsEnforced = WhenLimitIsEnforced,
				WeekHoursIsEnforced = true
			};
			result.WhenLimit.FillFrom(WhenLimit[day]);
			return result;
		}

		/// <summary>
		/// Two hours on weekdays and three at weekends, from 7:00 to 21:00, in sessions of an hour
		/// with 15-minute breaks, 14 hours a week. Nothing is enforced until the parent turns it on.
		/// </summary>
		public static Limits Recommended()
		{
			var limits = new Limits();
			foreach (var day in limits.DurationLimit.ToList())
			{
				var weekend = day.Key == DayOfWeek.Saturday || day.Key == DayOfWeek.Sunday;
				limits.DurationLimit[day.Key] = new DurationLimit(weekend ? 180 : 120);
				for (int i = 14; i < 42; i++) // 7:00 to 21:00
					limits.WhenLimit[day.Key][i] = WhenLimitStatus.Allowed;
			}
			return limits;
		}

		/// <summary>
		/// As Recommended, with one hour every day.
		/// </summary>
		public static Limits RecommendedForGuest()
		{
			var limits = Recommended();
			foreach (var day in limits.DurationLimit.ToList())
				limits.DurationLimit[day.Key] = new DurationLimit(60);
			return limits;
		}
	}

	/// <summary>
	/// The limits in force on one day.
	/// </summary>
	[Serializable]
	public class OverrideLimits
	{
		public OverrideLimits()
		{
			DurationLimit = DurationLimit.Unlimited;
			SessionLimit = SessionLimit.Recommended;
			WhenLimit = new WhenLimit(WhenLimitStatus.Blocked);
		}

		public bool DurationLimitIsEnforced { get; set; }

		public DurationLimit DurationLimit { get; set; }

		public bool SessionLimitIsEnforced { get; set; }

		public SessionLimit SessionLimit { get; set; }

		public bool WhenLimitIsEnforced { get; set; }

		/// <summary>
		/// Blocked unless set: storage keeps only the allowed half hours.
		/// </summary>
		public WhenLimit WhenLimit { get; private set; }

		public bool WeekHoursIsEnforced { get; set; }
	}

	[Serializable]
	public class DurationLimitWeek : Week<DurationLimit>
	{
		public override DurationLimit CloneItem(DurationLimit source)
		{
			return source;
		}

		public override DurationLimit DefaultValue(DayOfWeek dayOfWeek)
		{
			return DurationLimit.Unlimited;
		}
	}

	[Serializable]
	public class WhenLimitWeek : Week<WhenLimit>
	{
		public override WhenLimit CloneItem(WhenLimit source)
		{
			return source.Clone();
		}

		/// <summary>
		/// Blocked unless set: storage keeps only the allowed half hours.
		/// </summary>
		public override WhenLimit DefaultValue(DayOfWeek dayOfWeek)
		{
			return new WhenLimit(WhenLimitStatus.Blocked);
		}

		protected override bool ItemEquals(WhenLimit a, WhenLimit b)
		{
			return a.SequenceEqual(b);
		}
	}
}

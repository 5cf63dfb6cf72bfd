/*
 * Two editors of a typical week and the value they exchange, which holds a duration and a
 * half-hour when-limit for each day. WeekSimple shows only a school day and a weekend day. It
 * reads Monday and Saturday when set, and when asked writes the weekend editor into Saturday and
 * Sunday and the school-day editor into the other five days, turning start and end into allowed
 * half hours. WeekComplex shows all seven days in a grid ordered from the culture's first day of
 * the week, copying each day in both directions.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Administrator.Properties;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// A typical week's daily durations and hours of the day, as the week editors exchange them.
	/// </summary>
	public class DurationTimeOfDayLimits
	{
		public DurationTimeOfDayLimits()
		{
			DurationLimits = new DurationLimitWeek();
			WhenLimits = new WhenLimitWeek();
		}

		public DurationLimitWeek DurationLimits { get; private set; }

		public WhenLimitWeek WhenLimits { get; private set; }
	}

	/// <summary>
	/// The week as a school day and a weekend day: a daily time, between a start and an end.
	/// </summary>
	public class WeekSimple : UserControl
	{
		private readonly DurationTimeOfDay schoolDay = new DurationTimeOfDay { DayLabel = Resources.SchoolDay + ":", Name = "schoolDay" };
		private readonly DurationTimeOfDay weekend = new DurationTimeOfDay { DayLabel = Resources.Weekend + ":", Name = "weekend" };

		public WeekSimple()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.TopDown, WrapContents = false, Dock = DockStyle.Fill };
			schoolDay.AutoSize = weekend.AutoSize = true;
			panel.Controls.Add(schoolDay);
			panel.Controls.Add(weekend);
			Controls.Add(panel);
		}

		public void SetLimits(DurationTimeOfDayLimits limits)
		{
			schoolDay.Duration = limits.DurationLimits[DayOfWeek.Monday];
			// Only Monday and Saturday are read, so differing values on other days are replaced
			// when GetLimits writes the week back.
			schoolDay.ImportWhenLimit(limits.WhenLimits[DayOfWeek.Monday]);
			weekend.Duration = limits.DurationLimits[DayOfWeek.Saturday];
			weekend.ImportWhenLimit(limits.WhenLimits[DayOfWeek.Saturday]);
		}

		public DurationTimeOfDayLimits GetLimits()
		{
			DurationTimeOfDayLimits limits = new DurationTimeOfDayLimits();
			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
			{
				DurationTimeOfDay editor = (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday) ? weekend : schoolDay;
				limits.DurationLimits[day] = editor.Duration;
				WhenLimit when = new WhenLimit(WhenLimitStatus.Blocked);
				// Each day starts blocked; half hours are allowed from the one holding the start
				// through the last one starting before the end. With 07:00 to 20:30, the one
				// starting at 20:00 is the last allowed. The index bound stops the loop at the end
				// of the day.
				for (int i = new HalfHour(editor.StartMidnightAdjusted).Index; i < HalfHour.HalfHoursInDay && new HalfHour(i).StartInclusive < editor.EndMidnightAdjusted; i++)
					when[i] = WhenLimitStatus.Allowed;
				limits.WhenLimits[day] = when;
			}
			return limits;
		}
	}

	/// <summary>
	/// The week day by day: a time grid with each day's duration beside it.
	/// </summary>
	public class WeekComplex : UserControl
	{
		private readonly TimeGrid grid = new TimeGrid { ShowRowTitles = true, ShowDurationComboBoxes = true, Name = "grid" };
		/// <summary>
		/// days[i] is the day shown in grid row i; SetLimits and GetLimits match rows to days only
		/// through this array.
		/// </summary>
		private readonly DayOfWeek[] days = new DayOfWeek[7];

		public WeekComplex()
		{
			grid.RowCount = 7;
			DayOfWeek first = DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
			for (int i = 0; i < 7; i++)
			{
				// With Sunday (0) as first day, row 0 is Sunday; with Monday (1), row 6 is (1 + 6)
				// % 7 = 0, Sunday.
				days[i] = (DayOfWeek)(((int)first + i) % 7);
				grid.Rows[i].Title = DateTimeFormatInfo.CurrentInfo.GetDayName(days[i]);
			}
			Controls.Add(grid);
		}

		public void SetLimits(DurationTimeOfDayLimits limits)
		{
			for (int i = 0; i < 7; i++)
			{
				grid.Rows[i].DurationCombo.SelectedMinutes = limits.DurationLimits[days[i]];
				// The row's WhenLimit cannot be replaced, so the day's half hours are filled into
				// it.
				grid.Rows[i].WhenLimit.FillFrom(limits.WhenLimits[days[i]]);
			}
		}

		public DurationTimeOfDayLimits GetLimits()
		{
			DurationTimeOfDayLimits limits = new DurationTimeOfDayLimits();
			for (int i = 0; i < 7; i++)
			{
				limits.DurationLimits[days[i]] = new DurationLimit(grid.Rows[i].DurationCombo.SelectedMinutes);
				limits.WhenLimits[days[i]].FillFrom(grid.Rows[i].WhenLimit);
			}
			return limits;
		}
	}

	/// <summary>
	/// How long the product may be used, with a link to install a licence.
	/// </summary>
	public class LicenseSummary : UserControl
	{
		private readonly Label daysLeft = new Label { AutoSize = true, MaximumSize = new System.Drawing.Size(165, 0) };
		private readonly LinkLabel install = new LinkLabel { AutoSize = true, Text = "Enter a product key" };

		public LicenseSummary()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.TopDown, WrapContents = false, Dock = DockStyle.Fill };
			panel.Controls.Add(daysLeft);
			panel.Controls.Add(install);
			Controls.Add(panel);
			// The handler is read into a local before the null check, so an unsubscribe in between
			// cannot lead to a call on null.
			install.LinkClicked += delegate { EventHandler handler = ClickInstallLicense; if (handler != null) handler(this, EventArgs.Empty); };
		}

		public event EventHandler ClickInstallLicense;

		/// <summary>
		/// Shown as whole days, at least none; the summary shows itself once it is set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSpan UntilProductExpires
		{
			set
			{
				// Part days round up, so 0.2 days shows 1 day left; zero or less shows the expired
				// text.
				int days = Math.Max(0, (int)Math.Ceiling(value.TotalDays));
				daysLeft.Text = days == 0 ? Resources.TrialExpired : string.Format(Resources.TrialDaysLeft, days);
				Visible = true;
			}
		}
	}
}

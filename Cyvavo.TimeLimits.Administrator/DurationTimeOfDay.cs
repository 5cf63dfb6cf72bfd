/*
 * A user control for one day's limit: a duration picked from one combo box and an allowed
 * time-of-day window picked from start and end combo boxes. Changes arrive through the Duration,
 * Start and End setters, through any combo box selection, and through enabling or disabling the
 * control. Each of these reruns CalculateError, which sets Error, and Error shows or clears an
 * icon beside the row. ImportWhenLimit loads the window from a WhenLimit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Administrator.Properties;

namespace Cyvavo.TimeLimits.Administrator {
	public partial class DurationTimeOfDay : UserControl {
		DurationTimeOfDayError error;

		public DurationTimeOfDay() {
			InitializeComponent();

			durationCombo.SetUsage(DurationComboBox.Usage.DailyLimit);

			Duration = new DurationLimit(30);
			Start = StartDefault;
			End = EndDefault;
		}

		public string DayLabel {
			get { return dayLabel.Text; }
			set { dayLabel.Text = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DurationLimit Duration {
			get { return new DurationLimit(durationCombo.SelectedMinutes); }
			set {
				durationCombo.SelectedMinutes = (int)value;

				CalculateError();
			}
		}

		public static readonly TimeSpan StartDefault = TimeSpan.FromHours(8);
		public static readonly TimeSpan EndDefault = TimeSpan.FromHours(8 + 12);

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TimeSpan Start {
			get { return timeStart.SelectedTime; }
			set {
				timeStart.SelectedTime = value;

				CalculateError();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TimeSpan StartMidnightAdjusted {
			get {
				// A start of 24:00 is read as midnight at the beginning of the day, so a start of
				// 1 day becomes zero.
				if (Start == TimeSpan.FromDays(1))
					return TimeSpan.Zero;

				return Start;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSpan End {
			get { return timeEnd.SelectedTime; }
			set {
				timeEnd.SelectedTime = value;

				CalculateError();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TimeSpan EndMidnightAdjusted {
			get {
				// An end of 00:00 is read as the end of the day, so 22:00 to 00:00 becomes 22:00
				// to 24:00. That gives a two-hour window rather than an end-before-start error.
				if (End == TimeSpan.Zero)
					return TimeSpan.FromDays(1);

				return End;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DurationTimeOfDayError Error {
			get { return error; }
			private set {
				error = value;
				// The range warning uses the Warning icon and end-before-start uses the Error
				// icon. None clears the message, and any other value throws.
				switch (error) {
					case DurationTimeOfDayError.TimeRangeTooSmallForDuration:
						errorProvider.SetError(errorPanel, Resources.TimeRangeSmallerThanDuration);
						errorProvider.Icon = Resources.Warning;
						break;
					case DurationTimeOfDayError.EndBeforeOrOnStart:
						errorProvider.SetError(errorPanel, Resources.StartTimeAfterEndTime);
						errorProvider.Icon = Resources.Error;
						break;
					case DurationTimeOfDayError.None:
						errorProvider.SetError(errorPanel, null);
						break;
					default: throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		public void ImportWhenLimit(WhenLimit whenLimit) {
			var range = whenLimit.FindRanges(WhenLimitStatus.Allowed);

			// The control holds only one allowed range, so zero or several ranges fall back to
			// 08:00–20:00.
			if (range.Count != 1) {
				Start = StartDefault;
				End = EndDefault;
				return;
			}

			Start = range[0].From;
			End = range[0].To;
		}

		protected override void OnEnabledChanged(EventArgs e) {
			base.OnEnabledChanged(e);
			CalculateError();
		}

		void CalculateError() {
			// A disabled control or a zero duration reports no error, because the window is then
			// ignored.
			if (!this.Enabled
				|| Duration.TotalMinutes == 0) {
				Error = DurationTimeOfDayError.None;
				return;
			}

			var start = StartMidnightAdjusted;
			var end = EndMidnightAdjusted;

			// Order is checked before size, so 20:00 to 08:00 reports EndBeforeOrOnStart.
			if (Duration != 0 && start >= end) {
				Error = DurationTimeOfDayError.EndBeforeOrOnStart;
				return;
			}

			// An unlimited duration skips this check. A 90-minute duration with a 10:00–11:00
			// window gives 60 < 90, which is a warning.
			if (!Duration.IsUnlimited && (end - start) < Duration) {
				Error = DurationTimeOfDayError.TimeRangeTooSmallForDuration;
				return;
			}

			Error = DurationTimeOfDayError.None;
		}

		void ComboBox_SelectedValueChanged(object sender, EventArgs e) {
			CalculateError();
		}

		private void flowLayoutPanel1_Layout(object sender, LayoutEventArgs e) {
			using (var graphics = this.CreateGraphics())
			{
				// Evaluate the width of the two day names to ensure both have the same size/alignment
				var weekendSize = graphics.MeasureString(Resources.Weekend + ":x", this.Font);
				var schoolDaySize = graphics.MeasureString(Resources.SchoolDay + ":x", this.Font);
				var widest = Math.Max(weekendSize.Width, schoolDaySize.Width);
				// The width is rounded up so the wider name is not clipped.
				dayLabel.MinimumSize = new Size((int)Math.Ceiling(widest), 0);


			}
		}
	}

	public enum DurationTimeOfDayError {
		None,
		TimeRangeTooSmallForDuration,
		EndBeforeOrOnStart,
	}
}

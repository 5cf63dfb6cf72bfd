using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// Picks a length of time, in minutes, from a list that fits its use. A value not in the list
	/// is added for as long as it stays selected, as TimeOfDayComboBox does with times.
	/// </summary>
	public class DurationComboBox : ComboBox
	{
		public enum Usage
		{
			/// <summary>A day's allowance: none to unlimited.</summary>
			DailyLimit,
			/// <summary>One day's time left or limit: none to 24 hours.</summary>
			DailyOverride,
			/// <summary>Hours in a week.</summary>
			WeekHourLimit,
			/// <summary>A sitting or a break: 5 minutes to 4 hours.</summary>
			SessionLength,
		}

		private enum Column
		{
			Minutes,
			DisplayText,
			IsTemporary,
		}

		private readonly DataTable displayData;
		private readonly DataView displayView;
		private readonly DataView temporaryView;
		/// <summary>
		/// The value last selected, given back while the list has none selected (as after SetUsage).
		/// </summary>
		private int selectedMinutes;

		public DurationComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;

			displayData = new DataTable();
			displayData.Columns.Add(Column.Minutes.ToString(), typeof(int));
			displayData.Columns.Add(Column.DisplayText.ToString(), typeof(string));
			displayData.Columns.Add(Column.IsTemporary.ToString(), typeof(bool));
			displayData.Constraints.Add("MinutesPrimaryKey", displayData.Columns[Column.Minutes.ToString()], true);

			displayView = new DataView(displayData, null, Column.Minutes.ToString() + " ASC", DataViewRowState.CurrentRows);
			temporaryView = new DataView(displayData, Column.IsTemporary.ToString() + " = 'true'", null, DataViewRowState.CurrentRows);

			SetUsage(Usage.DailyLimit);

			this.DisplayMember = Column.DisplayText.ToString();
			this.ValueMember = Column.Minutes.ToString();
			this.DataSource = displayView;
			// Its own context binds the list at once: under Mono, a page entered after the first takes
			// the window's context panel by panel without telling the controls below, and the list stayed empty.
			this.BindingContext = new BindingContext();
		}

		/// <summary>
		/// Shows a length of time as the list does.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Converter<TimeSpan, string> Converter { get; private set; }

		public void SetUsage(Usage usage)
		{
			TimeSpanFormatter formatter = new TimeSpanFormatter();
			Converter = t =>
				(usage == Usage.DailyLimit && t >= TimeSpan.FromDays(1)) ? ClientCommon.Properties.Resources.CalendarDurationUnlimited
				: t <= TimeSpan.Zero ? formatter.ZeroMinutes()
				: formatter.Format(t);

			displayData.Clear();
			switch (usage)
			{
				case Usage.WeekHourLimit:
					for (int hours = 1; hours <= 168; hours += hours < 40 ? 1 : hours < 80 ? 5 : 8)
						AddMinutes(hours * 60, false);
					break;
				case Usage.SessionLength:
					for (int minutes = 5; minutes <= 240; minutes += minutes < 60 ? 5 : 15)
						AddMinutes(minutes, false);
					break;
				default:
					for (int minutes = 0; minutes <= 24 * 60; minutes += minutes < 60 ? 5 : minutes < 240 ? 15 : 30)
						AddMinutes(minutes, false);
					break;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedMinutes
		{
			get
			{
				return this.SelectedValue == null ? selectedMinutes : (int)this.SelectedValue;
			}
			set
			{
				if (displayView.Find(value) == -1)
				{
					while (temporaryView.Count > 0)
						temporaryView[0].Delete();
					AddMinutes(value, true);
				}
				selectedMinutes = value;
				this.SelectedValue = value;
			}
		}

		protected override void OnSelectedValueChanged(EventArgs e)
		{
			if (this.SelectedValue != null)
				selectedMinutes = (int)this.SelectedValue;
			base.OnSelectedValueChanged(e);
		}

		private void AddMinutes(int minutes, bool isTemporary)
		{
			DataRow row = displayData.NewRow();
			row[Column.Minutes.ToString()] = minutes;
			row[Column.DisplayText.ToString()] = Converter(TimeSpan.FromMinutes(minutes));
			row[Column.IsTemporary.ToString()] = isTemporary;
			displayData.Rows.Add(row);
		}
	}
}

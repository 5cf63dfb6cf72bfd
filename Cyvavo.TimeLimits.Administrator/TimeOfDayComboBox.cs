/*
 * Provides a drop-down list of times of day bound to a sorted DataView over a DataTable. The table
 * starts with every half hour from midnight to the following midnight, 49 rows. Setting
 * SelectedTime to an unlisted time adds it as a temporary row, and the earlier temporary rows are
 * deleted first. The control also resizes its width to fit the longest time text whenever its size
 * changes.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Drawing;

namespace Cyvavo.TimeLimits.Administrator
{
	public class TimeOfDayComboBox : ComboBox
	{
		public TimeOfDayComboBox()
		{
			InitializeComponent();

			this.DropDownStyle = ComboBoxStyle.DropDownList;

			//
			// set up the DataTable we'll bind to
			//

			displayData = new DataTable();

			displayData.Columns.Add(Column.TimeOfDay.ToString(), typeof(TimeSpan));
			displayData.Columns.Add(Column.DisplayText.ToString(), typeof(string));
			displayData.Columns.Add(Column.IsTemporary.ToString(), typeof(bool));

			// The primary key on TimeOfDay makes a duplicate row throw when added, which is why
			// the private AddTimeOfDay can check first.
			displayData.Constraints.Add("TimeOfDayPrimaryKey", displayData.Columns[Column.TimeOfDay.ToString()], true);

			// Sorting on TimeOfDay lets Find look up a row by its TimeSpan value.
			displayView = new DataView(displayData, null, Column.TimeOfDay.ToString() + " ASC", DataViewRowState.CurrentRows);

			temporaryView = new DataView(displayData, Column.IsTemporary.ToString() + " = 'true'", null, DataViewRowState.CurrentRows);

			//
			// add the initial times in
			//

			for (int minutes = 0; minutes <= (24 * 60); minutes += 30)
			{
				// No duplicate check is needed because each loop value is distinct; 0 and 1440
				// minutes both show as Midnight but are different keys.
				AddTimeOfDay(TimeSpan.FromMinutes(minutes), false, false);
			}

			//
			// now databind to the ComboBox, making sure to set the DisplayMember properly even if changed in the designer
			//

			this.DisplayMember = Column.DisplayText.ToString();
			this.ValueMember = Column.TimeOfDay.ToString();

			this.DataSource = displayView;
		}

		public void AddTimeOfDay(TimeSpan timeOfDay)
		{
			// Public adds are permanent rows and are skipped if the time is already listed.
			AddTimeOfDay(timeOfDay, false, true);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeSpan SelectedTime
		{
			get
			{
				if (this.SelectedItem == null)
				{
					// TimeSpan.MinValue marks that nothing is selected.
					return TimeSpan.MinValue;
				}

				return (TimeSpan)this.SelectedValue;
			}

			set
			{
				// Accepts 0 to 24 hours inclusive, matching the range of the initial rows.
				if (value < TimeSpan.Zero || value > TimeSpan.FromDays(1))
				{
					throw new ArgumentOutOfRangeException();
				}

				// remove any temporary items since we're committing to one now
				if (displayView.Find(value) == -1)
				{
					// Deletes index 0 each time because the filtered view shrinks after every
					// delete.
					while (temporaryView.Count > 0)
					{
						temporaryView[0].Delete();
					}

					AddTimeOfDay(value, true, true);
				}

				this.SelectedValue = value;
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// dynamically set the width of the combobox to match the size of the longest possible time 
			using (Graphics graphics = this.CreateGraphics())
			{
				// we test 23:59 because it's the longest-constructed time
				float latestWidth = graphics.MeasureString(TimeOfDayToText(TimeSpan.FromMinutes(23 * 60 + 59)), this.Font).Width;
				// Noon and midnight come from resource strings, which may be wider than any
				// formatted time.
				float noonWidth = graphics.MeasureString(TimeOfDayToText(TimeSpan.FromMinutes(12 * 60)), this.Font).Width;
				float midnightWidth = graphics.MeasureString(TimeOfDayToText(TimeSpan.FromMinutes(0)), this.Font).Width;

				float widestWidth = Math.Max(latestWidth, Math.Max(noonWidth, midnightWidth));

				const float HTML_BULLSHIT_FACTOR = 1.7f;

				// For example, a widest text of 50 pixels gives a width of 85 with the factor 1.7.
				int width = (int)(widestWidth * HTML_BULLSHIT_FACTOR);

				// Setting Size raises OnSizeChanged again, and that second pass computes the same
				// width and stops here.
				if (this.Width != width)
				{
					this.Size = new Size(width, this.Height);
				}
			}

			base.OnSizeChanged(e);
		}

		private void AddTimeOfDay(TimeSpan timeOfDay, bool isTemporary, bool checkForDuplicates)
		{
			if (checkForDuplicates && displayView.Find(timeOfDay) != -1)
			{
				return;
			}

			DataRow displayRow = displayData.NewRow();

			displayRow[Column.TimeOfDay.ToString()] = timeOfDay;
			displayRow[Column.DisplayText.ToString()] = TimeOfDayToText(timeOfDay);
			displayRow[Column.IsTemporary.ToString()] = isTemporary;

			displayData.Rows.Add(displayRow);
		}

		private static string TimeOfDayToText(TimeSpan timespan)
		{
			// Both ends of the range show as Midnight, so 24 hours never reaches the DateTime
			// path.
			if (timespan == TimeSpan.Zero || timespan == TimeSpan.FromDays(1))
			{
				return ClientCommon.Properties.Resources.Midnight;
			}
			else if (timespan == TimeSpan.FromHours(12))
			{
				return ClientCommon.Properties.Resources.Noon;
			}

			DateTime dt = DateTime.Today.Add(timespan);
			// Formatted with the current culture's short time pattern.
			return dt.ToShortTimeString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		private enum Column
		{
			/// <summary>
			/// Each enum name, via ToString, is used as a column name.
			/// </summary>
			TimeOfDay,
			DisplayText,
			IsTemporary,
		}

		private DataTable displayData;
		private DataView displayView;
		private DataView temporaryView;

		private System.ComponentModel.IContainer components;
	}
}

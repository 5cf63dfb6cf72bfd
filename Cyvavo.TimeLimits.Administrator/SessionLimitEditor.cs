/*
 * Edits a SessionLimit with two drop-downs listing session lengths from 5 minutes to 4 hours.
 * Reading SessionLimit builds a new value from both selected minutes. Setting it selects each
 * part, adding a value missing from the list until another is chosen; the editor starts at
 * SessionLimit.Recommended.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// Edits a sitting: how long it may last, and the break that must follow.
	/// </summary>
	public class SessionLimitEditor : UserControl
	{
		private readonly DurationComboBox lengthCombo = new DurationComboBox();
		private readonly DurationComboBox breakCombo = new DurationComboBox();

		public SessionLimitEditor()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Dock = DockStyle.Fill };
			lengthCombo.SetUsage(DurationComboBox.Usage.SessionLength);
			// SetUsage clears the list, so it must come before any value is selected.
			breakCombo.SetUsage(DurationComboBox.Usage.SessionLength);
			lengthCombo.Width = breakCombo.Width = 100;
			panel.Controls.Add(new Label { Text = "Sittings of", AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(0, 6, 3, 0) });
			panel.Controls.Add(lengthCombo);
			panel.Controls.Add(new Label { Text = "then a break of", AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 0) });
			panel.Controls.Add(breakCombo);
			Controls.Add(panel);
			SessionLimit = SessionLimit.Recommended;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SessionLimit SessionLimit
		{
			get { return new SessionLimit(lengthCombo.SelectedMinutes, breakCombo.SelectedMinutes); }
			set
			{
				lengthCombo.SelectedMinutes = value.LengthMinutes;
				breakCombo.SelectedMinutes = value.BreakMinutes;
			}
		}
	}
}

/*
 * Edits one day's time allowance as three whole-minute counts (limit, used and remaining), kept so
 * that remaining equals limit minus used after every setter. Setting Used or Limit recomputes the
 * remainder, while setting Remain recomputes the limit and leaves used fixed. User choices in the
 * two duration combos flow back through these setters. UpdateDisplay pushes the counts out to the
 * controls with combo events muted, which stops that round trip from looping. Stored counts are
 * not clamped; only what is displayed or returned by LimitBoundedToDay is held to 0 through 1440.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Cyvavo.TimeLimits.ClientCommon;

namespace Cyvavo.TimeLimits.Administrator
{
    public class TimeLeft : UserControl
    {
        private TableLayoutPanel tableLayoutPanel1;

        private int usedMin;
        private int remainMin;
        private int limitMin;

        /// <summary>
        /// Selects which controls UpdateDisplay refreshes.
        /// </summary>
        [Flags]
        private enum Regions { None = 0x00, Limit = 0x01, Used = 0x02, Remain = 0x04, All = 0x07 };

        public TimeLeft()
        {
            InitializeComponent();

            remainCombo.SetUsage(DurationComboBox.Usage.DailyOverride);
            limitCombo.SetUsage(DurationComboBox.Usage.DailyOverride);

            limitCombo.SelectedValueChanged += new EventHandler(LimitCombo_SelectedValueChanged);
            remainCombo.SelectedValueChanged += new EventHandler(RemainCombo_SelectedValueChanged);

            UpdateDisplay(Regions.All);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan Used
        {
            get { return TimeSpan.FromMinutes(usedMin); }
            set
            {
                // Used rounds up while Remain and Limit round down, so fractional minutes make the
                // remainder smaller: a limit of 120 with 30.2 used gives usedMin 31 and remainMin
                // 89.
                usedMin = (int)Math.Ceiling(value.TotalMinutes);
                remainMin = limitMin - usedMin;
                // Limit is unchanged here, so its combo is not refreshed.
                UpdateDisplay(Regions.Used | Regions.Remain);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsToday
        {
            get
            {
                // WinForms reports Visible as false while any parent is hidden, so this can read
                // false after being set true.
                return remainCombo.Visible;
            }
            set
            {
                remainCombo.Visible = value;
                remainLabel.Visible = value;
                usedLabel.Visible = value;
                usedLabelLabel.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan Remain
        {
            get { return TimeSpan.FromMinutes(remainMin); }
            set
            {
                remainMin = (int)Math.Floor(value.TotalMinutes);
                // Example: with 31 used, choosing 60 left makes the limit 91.
                limitMin = remainMin + usedMin;
                UpdateDisplay(Regions.Limit | Regions.Remain);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan Limit
        {
            get { return TimeSpan.FromMinutes(limitMin); }
            set
            {
                limitMin = (int)Math.Floor(value.TotalMinutes);
                remainMin = limitMin - usedMin;
                UpdateDisplay(Regions.Limit | Regions.Remain);
            }
        }

        /// <summary>
        /// Clamped as in NormalizeMinutes: a stored limit of 1500 reads as 1440, and -5 as 0.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan LimitBoundedToDay { get { return TimeSpan.FromMinutes(NormalizeMinutes(limitMin)); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DurationComboBox LimitComboBox { get { return limitCombo; } }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DurationComboBox RemainComboBox { get { return remainCombo; } }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string UsedLabelText { get { return usedLabel.Text; } }

        /// <summary>
        /// True only inside UpdateDisplay, while it writes to the combos programmatically.
        /// </summary>
        private bool ignoreComboBoxEvents;

        private void RemainCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (ignoreComboBoxEvents)
            {
                return;
            }
            // Goes through the setter so the limit is recomputed and redisplayed. The setter's
            // UpdateDisplay raises this event again, which the flag above swallows.
            Remain = TimeSpan.FromMinutes(remainCombo.SelectedMinutes);
        }

        private void LimitCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (ignoreComboBoxEvents)
            {
                return;
            }
            Limit = TimeSpan.FromMinutes(limitCombo.SelectedMinutes);
        }

        /// <summary>
        /// Clamps to 0 through 24 * 60 = 1440 minutes, so negative remainders display as zero and
        /// no combo is asked for more than a day.
        /// </summary>
        private int NormalizeMinutes(int m)
        {
            if (m <= 0)
            {
                return 0;
            }

            if (m >= 24 * 60)
            {
                return 24 * 60;
            }

            return m;
        }

        private void UpdateDisplay(Regions regions)
        {
            ignoreComboBoxEvents = true;

            if ((regions & Regions.Limit) == Regions.Limit)
            {
                limitCombo.SelectedMinutes = NormalizeMinutes(limitMin);
            }

            if ((regions & Regions.Remain) == Regions.Remain)
            {
                remainCombo.SelectedMinutes = NormalizeMinutes(remainMin);
            }

            if ((regions & Regions.Used) == Regions.Used)
            {
                TimeSpan used = TimeSpan.FromMinutes(NormalizeMinutes(usedMin));
                // The used label shares the limit combo's text conversion, so it reads in the same
                // format as the combos.
                usedLabel.Text = limitCombo.Converter(used);
            }

            ignoreComboBoxEvents = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private DurationComboBox limitCombo;
        private DurationComboBox remainCombo;
        private Label limitLabel;
        private Label remainLabel;
        private Label usedLabel;
        private Label usedLabelLabel;

        private void InitializeComponent()
        {
            this.limitCombo = new Cyvavo.TimeLimits.Administrator.DurationComboBox();
            this.remainCombo = new Cyvavo.TimeLimits.Administrator.DurationComboBox();
            this.limitLabel = new System.Windows.Forms.Label();
            this.remainLabel = new System.Windows.Forms.Label();
            this.usedLabel = new System.Windows.Forms.Label();
            this.usedLabelLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // limitCombo
            // 
            this.limitCombo.DisplayMember = "DisplayText";
            this.limitCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.limitCombo.FormattingEnabled = true;
            this.limitCombo.Location = new System.Drawing.Point(50, 3);
            this.limitCombo.MaxDropDownItems = 14;
            this.limitCombo.Name = "limitCombo";
            this.limitCombo.Size = new System.Drawing.Size(108, 24);
            this.limitCombo.TabIndex = 0;
            this.limitCombo.ValueMember = "Minutes";
            // 
            // remainCombo
            // 
            this.remainCombo.DisplayMember = "DisplayText";
            this.remainCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.remainCombo.FormattingEnabled = true;
            this.remainCombo.Location = new System.Drawing.Point(50, 33);
            this.remainCombo.MaxDropDownItems = 14;
            this.remainCombo.Name = "remainCombo";
            this.remainCombo.Size = new System.Drawing.Size(108, 24);
            this.remainCombo.TabIndex = 1;
            this.remainCombo.ValueMember = "Minutes";
            // 
            // limitLabel
            // 
            this.limitLabel.AutoSize = true;
            this.limitLabel.Location = new System.Drawing.Point(3, 7);
            this.limitLabel.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.limitLabel.Name = "limitLabel";
            this.limitLabel.Size = new System.Drawing.Size(40, 16);
            this.limitLabel.TabIndex = 2;
            this.limitLabel.Text = "Limit:";
            // 
            // remainLabel
            // 
            this.remainLabel.AutoSize = true;
            this.remainLabel.Location = new System.Drawing.Point(3, 37);
            this.remainLabel.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.remainLabel.Name = "remainLabel";
            this.remainLabel.Size = new System.Drawing.Size(34, 16);
            this.remainLabel.TabIndex = 3;
            this.remainLabel.Text = "Left:";
            // 
            // usedLabel
            // 
            this.usedLabel.AutoSize = true;
            this.usedLabel.Location = new System.Drawing.Point(50, 67);
            this.usedLabel.Margin = new System.Windows.Forms.Padding(3, 7, 3, 1);
            this.usedLabel.Name = "usedLabel";
            this.usedLabel.Size = new System.Drawing.Size(42, 16);
            this.usedLabel.TabIndex = 4;
            this.usedLabel.Text = "label3";
            // 
            // usedLabelLabel
            // 
            this.usedLabelLabel.AutoSize = true;
            this.usedLabelLabel.Location = new System.Drawing.Point(3, 67);
            this.usedLabelLabel.Margin = new System.Windows.Forms.Padding(3, 7, 3, 1);
            this.usedLabelLabel.Name = "usedLabelLabel";
            this.usedLabelLabel.Size = new System.Drawing.Size(41, 16);
            this.usedLabelLabel.TabIndex = 5;
            this.usedLabelLabel.Text = "Used:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.limitLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.usedLabel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.usedLabelLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.limitCombo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.remainLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.remainCombo, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(161, 84);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // TimeLeft
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "TimeLeft";
            this.Size = new System.Drawing.Size(161, 84);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

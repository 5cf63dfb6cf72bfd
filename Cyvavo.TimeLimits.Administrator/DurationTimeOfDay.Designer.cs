namespace Cyvavo.TimeLimits.Administrator {
	partial class DurationTimeOfDay {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.conjunctionLabel = new System.Windows.Forms.Label();
			this.dayLabel = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.errorPanel = new System.Windows.Forms.Panel();
			this.timeStart = new Cyvavo.TimeLimits.Administrator.TimeOfDayComboBox();
			this.timeEnd = new Cyvavo.TimeLimits.Administrator.TimeOfDayComboBox();
			this.durationCombo = new Cyvavo.TimeLimits.Administrator.DurationComboBox();
			this.fromLabel = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// conjunctionLabel
			// 
			this.conjunctionLabel.AutoSize = true;
			this.conjunctionLabel.Location = new System.Drawing.Point(332, 4);
			this.conjunctionLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
			this.conjunctionLabel.Name = "conjunctionLabel";
			this.conjunctionLabel.Size = new System.Drawing.Size(32, 16);
			this.conjunctionLabel.TabIndex = 22;
			this.conjunctionLabel.Text = "until";
			// 
			// dayLabel
			// 
			this.dayLabel.AutoSize = true;
			this.dayLabel.Location = new System.Drawing.Point(0, 4);
			this.dayLabel.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
			this.dayLabel.Name = "dayLabel";
			this.dayLabel.Size = new System.Drawing.Size(75, 16);
			this.dayLabel.TabIndex = 21;
			this.dayLabel.Text = "School day:";
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			this.errorProvider.SetIconAlignment(this.errorPanel, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			// 
			// errorPanel
			// 
			this.errorPanel.Location = new System.Drawing.Point(489, 0);
			this.errorPanel.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.errorPanel.Name = "errorPanel";
			this.errorPanel.Size = new System.Drawing.Size(31, 24);
			this.errorPanel.TabIndex = 27;
			// 
			// timeStart
			// 
			this.timeStart.DisplayMember = "DisplayText";
			this.timeStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.timeStart.FormattingEnabled = true;
			this.timeStart.Location = new System.Drawing.Point(227, 0);
			this.timeStart.Margin = new System.Windows.Forms.Padding(0);
			this.timeStart.Name = "timeStart";
			this.timeStart.Size = new System.Drawing.Size(102, 24);
			this.timeStart.TabIndex = 2;
			this.timeStart.ValueMember = "TimeOfDay";
			this.timeStart.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
			// 
			// timeEnd
			// 
			this.timeEnd.DisplayMember = "DisplayText";
			this.timeEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.timeEnd.FormattingEnabled = true;
			this.timeEnd.Location = new System.Drawing.Point(367, 0);
			this.timeEnd.Margin = new System.Windows.Forms.Padding(0);
			this.timeEnd.Name = "timeEnd";
			this.timeEnd.Size = new System.Drawing.Size(102, 24);
			this.timeEnd.TabIndex = 3;
			this.timeEnd.ValueMember = "TimeOfDay";
			this.timeEnd.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
			// 
			// durationCombo
			// 
			this.durationCombo.DisplayMember = "DisplayText";
			this.durationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.durationCombo.FormattingEnabled = true;
			this.durationCombo.Location = new System.Drawing.Point(78, 0);
			this.durationCombo.Margin = new System.Windows.Forms.Padding(0);
			this.durationCombo.MaxDropDownItems = 18;
			this.durationCombo.Name = "durationCombo";
			this.durationCombo.Size = new System.Drawing.Size(108, 24);
			this.durationCombo.TabIndex = 1;
			this.durationCombo.ValueMember = "Minutes";
			this.durationCombo.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
			// 
			// fromLabel
			// 
			this.fromLabel.AutoSize = true;
			this.fromLabel.Location = new System.Drawing.Point(189, 4);
			this.fromLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
			this.fromLabel.Name = "fromLabel";
			this.fromLabel.Size = new System.Drawing.Size(35, 16);
			this.fromLabel.TabIndex = 28;
			this.fromLabel.Text = "from";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.dayLabel);
			this.flowLayoutPanel1.Controls.Add(this.durationCombo);
			this.flowLayoutPanel1.Controls.Add(this.fromLabel);
			this.flowLayoutPanel1.Controls.Add(this.timeStart);
			this.flowLayoutPanel1.Controls.Add(this.conjunctionLabel);
			this.flowLayoutPanel1.Controls.Add(this.timeEnd);
			this.flowLayoutPanel1.Controls.Add(this.errorPanel);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(520, 24);
			this.flowLayoutPanel1.TabIndex = 29;
			this.flowLayoutPanel1.WrapContents = false;
			this.flowLayoutPanel1.Layout += new System.Windows.Forms.LayoutEventHandler(this.flowLayoutPanel1_Layout);
			// 
			// DurationTimeOfDay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "DurationTimeOfDay";
			this.Size = new System.Drawing.Size(520, 24);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label conjunctionLabel;
		private System.Windows.Forms.Label dayLabel;
		private TimeOfDayComboBox timeStart;
		private TimeOfDayComboBox timeEnd;
		private DurationComboBox durationCombo;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Panel errorPanel;
		private System.Windows.Forms.Label fromLabel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}

namespace Cyvavo.TimeLimits.Administrator {
    partial class LimitsDay {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.sessionEnabled = new System.Windows.Forms.CheckBox();
			this.sessionLimit = new Cyvavo.TimeLimits.Administrator.SessionLimitEditor();
			this.whenLimit = new Cyvavo.TimeLimits.Administrator.TimeGrid();
			this.durationEnabled = new System.Windows.Forms.CheckBox();
			this.separator1 = new Cyvavo.TimeLimits.Administrator.Separator();
			this.durationLimit = new Cyvavo.TimeLimits.Administrator.TimeLeft();
			this.whenEnabled = new System.Windows.Forms.CheckBox();
			this.weekHoursEnabled = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.weeklyLimitDetailsLabel = new System.Windows.Forms.Label();
			this.okCancelPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel1.SuspendLayout();
			this.okCancelPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.AutoSize = true;
			this.okButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.okButton.Location = new System.Drawing.Point(0, 3);
			this.okButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.okButton.MinimumSize = new System.Drawing.Size(90, 0);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(90, 26);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.Ok_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSize = true;
			this.cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cancelButton.Location = new System.Drawing.Point(96, 3);
			this.cancelButton.MinimumSize = new System.Drawing.Size(90, 0);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(90, 26);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// sessionEnabled
			// 
			this.sessionEnabled.AutoSize = true;
			this.sessionEnabled.Location = new System.Drawing.Point(3, 322);
			this.sessionEnabled.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
			this.sessionEnabled.Name = "sessionEnabled";
			this.sessionEnabled.Size = new System.Drawing.Size(161, 20);
			this.sessionEnabled.TabIndex = 49;
			this.sessionEnabled.Text = "Limit time at one sitting";
			this.sessionEnabled.UseVisualStyleBackColor = true;
			this.sessionEnabled.CheckedChanged += new System.EventHandler(this.SessionEnabled_CheckedChanged);
			// 
			// sessionLimit
			// 
			this.sessionLimit.AutoSize = true;
			this.sessionLimit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.sessionLimit.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sessionLimit.Location = new System.Drawing.Point(50, 348);
			this.sessionLimit.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
			this.sessionLimit.Name = "sessionLimit";
			this.sessionLimit.Size = new System.Drawing.Size(486, 32);
			this.sessionLimit.TabIndex = 50;
			// 
			// whenLimit
			// 
			this.whenLimit.AllowedColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(146)))), ((int)(((byte)(60)))));
			this.whenLimit.BlockedColor = System.Drawing.Color.White;
			this.whenLimit.GridColor = System.Drawing.SystemColors.ControlDark;
			this.whenLimit.Location = new System.Drawing.Point(50, 205);
			this.whenLimit.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
			this.whenLimit.Name = "whenLimit";
			this.whenLimit.RowCount = 1;
			this.whenLimit.Size = new System.Drawing.Size(573, 102);
			this.whenLimit.TabIndex = 51;
			this.whenLimit.TextColor = System.Drawing.Color.Black;
			// 
			// durationEnabled
			// 
			this.durationEnabled.AutoSize = true;
			this.durationEnabled.Location = new System.Drawing.Point(3, 3);
			this.durationEnabled.Name = "durationEnabled";
			this.durationEnabled.Size = new System.Drawing.Size(157, 20);
			this.durationEnabled.TabIndex = 52;
			this.durationEnabled.Text = "Enforce daily time limit";
			this.durationEnabled.UseVisualStyleBackColor = true;
			this.durationEnabled.CheckedChanged += new System.EventHandler(this.DurationEnabled_CheckedChanged);
			// 
			// separator1
			// 
			this.separator1.Label = "";
			this.separator1.LineColor = System.Drawing.SystemColors.ControlDark;
			this.separator1.Location = new System.Drawing.Point(3, 395);
			this.separator1.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
			this.separator1.Name = "separator1";
			this.separator1.Size = new System.Drawing.Size(600, 2);
			this.separator1.TabIndex = 56;
			// 
			// durationLimit
			// 
			this.durationLimit.AutoSize = true;
			this.durationLimit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.durationLimit.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.durationLimit.Location = new System.Drawing.Point(50, 29);
			this.durationLimit.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
			this.durationLimit.Name = "durationLimit";
			this.durationLimit.Size = new System.Drawing.Size(161, 84);
			this.durationLimit.TabIndex = 52;
			// 
			// whenEnabled
			// 
			this.whenEnabled.AutoSize = true;
			this.whenEnabled.Location = new System.Drawing.Point(3, 179);
			this.whenEnabled.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
			this.whenEnabled.Name = "whenEnabled";
			this.whenEnabled.Size = new System.Drawing.Size(199, 20);
			this.whenEnabled.TabIndex = 58;
			this.whenEnabled.Text = "Block specific hours of the day";
			this.whenEnabled.UseVisualStyleBackColor = true;
			this.whenEnabled.CheckedChanged += new System.EventHandler(this.WhenEnabled_CheckedChanged);
			// 
			// weekHoursEnabled
			// 
			this.weekHoursEnabled.AutoSize = true;
			this.weekHoursEnabled.Location = new System.Drawing.Point(3, 128);
			this.weekHoursEnabled.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
			this.weekHoursEnabled.Name = "weekHoursEnabled";
			this.weekHoursEnabled.Size = new System.Drawing.Size(170, 20);
			this.weekHoursEnabled.TabIndex = 59;
			this.weekHoursEnabled.Text = "Enforce weekly time limit";
			this.weekHoursEnabled.UseVisualStyleBackColor = true;
			this.weekHoursEnabled.CheckedChanged += new System.EventHandler(this.weekHoursEnabled_CheckedChanged);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.durationEnabled);
			this.flowLayoutPanel1.Controls.Add(this.durationLimit);
			this.flowLayoutPanel1.Controls.Add(this.weekHoursEnabled);
			this.flowLayoutPanel1.Controls.Add(this.weeklyLimitDetailsLabel);
			this.flowLayoutPanel1.Controls.Add(this.whenEnabled);
			this.flowLayoutPanel1.Controls.Add(this.whenLimit);
			this.flowLayoutPanel1.Controls.Add(this.sessionEnabled);
			this.flowLayoutPanel1.Controls.Add(this.sessionLimit);
			this.flowLayoutPanel1.Controls.Add(this.separator1);
			this.flowLayoutPanel1.Controls.Add(this.okCancelPanel);
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(11, 45);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(626, 432);
			this.flowLayoutPanel1.TabIndex = 60;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// weeklyLimitDetailsLabel
			// 
			this.weeklyLimitDetailsLabel.AutoSize = true;
			this.weeklyLimitDetailsLabel.Location = new System.Drawing.Point(50, 151);
			this.weeklyLimitDetailsLabel.Margin = new System.Windows.Forms.Padding(50, 0, 3, 0);
			this.weeklyLimitDetailsLabel.Name = "weeklyLimitDetailsLabel";
			this.weeklyLimitDetailsLabel.Size = new System.Drawing.Size(42, 16);
			this.weeklyLimitDetailsLabel.TabIndex = 63;
			this.weeklyLimitDetailsLabel.Text = "label1";
			// 
			// okCancelPanel
			// 
			this.okCancelPanel.AutoSize = true;
			this.okCancelPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.okCancelPanel.Controls.Add(this.okButton);
			this.okCancelPanel.Controls.Add(this.cancelButton);
			this.okCancelPanel.Location = new System.Drawing.Point(3, 397);
			this.okCancelPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.okCancelPanel.Name = "okCancelPanel";
			this.okCancelPanel.Size = new System.Drawing.Size(189, 32);
			this.okCancelPanel.TabIndex = 61;
			// 
			// LimitsDay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "LimitsDay";
			this.Size = new System.Drawing.Size(662, 504);
			this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.okCancelPanel.ResumeLayout(false);
			this.okCancelPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox sessionEnabled;
        private SessionLimitEditor sessionLimit;
        private TimeGrid whenLimit;
        private System.Windows.Forms.CheckBox durationEnabled;
        private Separator separator1;
        private TimeLeft durationLimit;
        private System.Windows.Forms.CheckBox whenEnabled;
        private System.Windows.Forms.CheckBox weekHoursEnabled;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel okCancelPanel;
        private System.Windows.Forms.Label weeklyLimitDetailsLabel;
	}
}

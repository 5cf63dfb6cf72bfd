namespace Cyvavo.TimeLimits.ClientCommon
{
    partial class HistoryChart
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zed = new ZedGraph.ZedGraphControl();
            this.showGroupBox = new System.Windows.Forms.GroupBox();
            this.hoursOfDayCheckBox = new System.Windows.Forms.CheckBox();
            this.totalTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.timePeriodGroupBox = new System.Windows.Forms.GroupBox();
            this.weeksRadio = new System.Windows.Forms.RadioButton();
            this.daysRadio = new System.Windows.Forms.RadioButton();
            this.controlsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.showGroupBox.SuspendLayout();
            this.timePeriodGroupBox.SuspendLayout();
            this.controlsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // zed
            // 
            this.zed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zed.Location = new System.Drawing.Point(0, 90);
            this.zed.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.zed.Name = "zed";
            this.zed.ScrollGrace = 0D;
            this.zed.ScrollMaxX = 0D;
            this.zed.ScrollMaxY = 0D;
            this.zed.ScrollMaxY2 = 0D;
            this.zed.ScrollMinX = 0D;
            this.zed.ScrollMinY = 0D;
            this.zed.ScrollMinY2 = 0D;
            this.zed.Size = new System.Drawing.Size(926, 576);
            this.zed.TabIndex = 0;
            // 
            // showGroupBox
            // 
            this.showGroupBox.AutoSize = true;
            this.showGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.showGroupBox.Controls.Add(this.hoursOfDayCheckBox);
            this.showGroupBox.Controls.Add(this.totalTimeCheckBox);
            this.showGroupBox.Location = new System.Drawing.Point(3, 3);
            this.showGroupBox.MinimumSize = new System.Drawing.Size(130, 0);
            this.showGroupBox.Name = "showGroupBox";
            this.showGroupBox.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.showGroupBox.Size = new System.Drawing.Size(145, 84);
            this.showGroupBox.TabIndex = 13;
            this.showGroupBox.TabStop = false;
            this.showGroupBox.Text = "Show";
            // 
            // hoursOfDayCheckBox
            // 
            this.hoursOfDayCheckBox.AutoSize = true;
            this.hoursOfDayCheckBox.Location = new System.Drawing.Point(18, 48);
            this.hoursOfDayCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.hoursOfDayCheckBox.Name = "hoursOfDayCheckBox";
            this.hoursOfDayCheckBox.Size = new System.Drawing.Size(121, 20);
            this.hoursOfDayCheckBox.TabIndex = 1;
            this.hoursOfDayCheckBox.Text = "Hours of the day";
            this.hoursOfDayCheckBox.UseVisualStyleBackColor = true;
            this.hoursOfDayCheckBox.CheckedChanged += new System.EventHandler(this.hoursOfDayCheckBox_CheckedChanged);
            // 
            // totalTimeCheckBox
            // 
            this.totalTimeCheckBox.AutoSize = true;
            this.totalTimeCheckBox.Checked = true;
            this.totalTimeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.totalTimeCheckBox.Location = new System.Drawing.Point(18, 22);
            this.totalTimeCheckBox.Name = "totalTimeCheckBox";
            this.totalTimeCheckBox.Size = new System.Drawing.Size(116, 20);
            this.totalTimeCheckBox.TabIndex = 0;
            this.totalTimeCheckBox.Text = "Total time used";
            this.totalTimeCheckBox.UseVisualStyleBackColor = true;
            this.totalTimeCheckBox.CheckedChanged += new System.EventHandler(this.totalTimeCheckBox_CheckedChanged);
            // 
            // timePeriodGroupBox
            // 
            this.timePeriodGroupBox.AutoSize = true;
            this.timePeriodGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.timePeriodGroupBox.Controls.Add(this.weeksRadio);
            this.timePeriodGroupBox.Controls.Add(this.daysRadio);
            this.timePeriodGroupBox.Location = new System.Drawing.Point(158, 3);
            this.timePeriodGroupBox.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.timePeriodGroupBox.MinimumSize = new System.Drawing.Size(130, 0);
            this.timePeriodGroupBox.Name = "timePeriodGroupBox";
            this.timePeriodGroupBox.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.timePeriodGroupBox.Size = new System.Drawing.Size(130, 83);
            this.timePeriodGroupBox.TabIndex = 14;
            this.timePeriodGroupBox.TabStop = false;
            this.timePeriodGroupBox.Text = "Time period";
            // 
            // weeksRadio
            // 
            this.weeksRadio.AutoSize = true;
            this.weeksRadio.Location = new System.Drawing.Point(21, 47);
            this.weeksRadio.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.weeksRadio.Name = "weeksRadio";
            this.weeksRadio.Size = new System.Drawing.Size(64, 20);
            this.weeksRadio.TabIndex = 1;
            this.weeksRadio.Text = "Weeks";
            this.weeksRadio.UseVisualStyleBackColor = true;
            this.weeksRadio.CheckedChanged += new System.EventHandler(this.TimePeriod_CheckedChanged);
            // 
            // daysRadio
            // 
            this.daysRadio.AutoSize = true;
            this.daysRadio.Checked = true;
            this.daysRadio.Location = new System.Drawing.Point(21, 22);
            this.daysRadio.Name = "daysRadio";
            this.daysRadio.Size = new System.Drawing.Size(53, 20);
            this.daysRadio.TabIndex = 0;
            this.daysRadio.TabStop = true;
            this.daysRadio.Text = "Days";
            this.daysRadio.UseVisualStyleBackColor = true;
            this.daysRadio.CheckedChanged += new System.EventHandler(this.TimePeriod_CheckedChanged);
            // 
            // controlsPanel
            // 
            this.controlsPanel.AutoSize = true;
            this.controlsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlsPanel.Controls.Add(this.showGroupBox);
            this.controlsPanel.Controls.Add(this.timePeriodGroupBox);
            this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlsPanel.Location = new System.Drawing.Point(0, 0);
            this.controlsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.controlsPanel.Name = "controlsPanel";
            this.controlsPanel.Size = new System.Drawing.Size(926, 90);
            this.controlsPanel.TabIndex = 15;
            // 
            // HistoryChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.zed);
            this.Controls.Add(this.controlsPanel);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "HistoryChart";
            this.Size = new System.Drawing.Size(926, 666);
            this.showGroupBox.ResumeLayout(false);
            this.showGroupBox.PerformLayout();
            this.timePeriodGroupBox.ResumeLayout(false);
            this.timePeriodGroupBox.PerformLayout();
            this.controlsPanel.ResumeLayout(false);
            this.controlsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ZedGraph.ZedGraphControl zed;
        private System.Windows.Forms.GroupBox showGroupBox;
        private System.Windows.Forms.CheckBox hoursOfDayCheckBox;
        private System.Windows.Forms.CheckBox totalTimeCheckBox;
        private System.Windows.Forms.GroupBox timePeriodGroupBox;
        private System.Windows.Forms.RadioButton weeksRadio;
        private System.Windows.Forms.RadioButton daysRadio;
        private System.Windows.Forms.FlowLayoutPanel controlsPanel;
    }
}

namespace Cyvavo.TimeLimits.Administrator {
    partial class Options {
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
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.weekStartsOnCombo = new System.Windows.Forms.ComboBox();
			this.separator1 = new Cyvavo.TimeLimits.Administrator.Separator();
			this.label2 = new System.Windows.Forms.Label();
			this.mainContentPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel1.SuspendLayout();
			this.mainContentPanel.SuspendLayout();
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
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.AutoSize = true;
			this.cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cancelButton.Location = new System.Drawing.Point(96, 3);
			this.cancelButton.MinimumSize = new System.Drawing.Size(90, 0);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(90, 26);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.okButton);
			this.flowLayoutPanel1.Controls.Add(this.cancelButton);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 71);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(189, 32);
			this.flowLayoutPanel1.TabIndex = 3;
			// 
			// weekStartsOnCombo
			// 
			this.weekStartsOnCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.weekStartsOnCombo.FormattingEnabled = true;
			this.weekStartsOnCombo.Location = new System.Drawing.Point(3, 19);
			this.weekStartsOnCombo.Name = "weekStartsOnCombo";
			this.weekStartsOnCombo.Size = new System.Drawing.Size(129, 24);
			this.weekStartsOnCombo.TabIndex = 1;
			// 
			// separator1
			// 
			this.separator1.Label = "";
			this.separator1.LineColor = System.Drawing.SystemColors.ControlDark;
			this.separator1.Location = new System.Drawing.Point(3, 66);
			this.separator1.Margin = new System.Windows.Forms.Padding(3, 20, 3, 0);
			this.separator1.Name = "separator1";
			this.separator1.Size = new System.Drawing.Size(400, 2);
			this.separator1.TabIndex = 6;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Weekly limits start on:";
			// 
			// mainContentPanel
			// 
			this.mainContentPanel.AutoSize = true;
			this.mainContentPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mainContentPanel.Controls.Add(this.label2);
			this.mainContentPanel.Controls.Add(this.weekStartsOnCombo);
			this.mainContentPanel.Controls.Add(this.separator1);
			this.mainContentPanel.Controls.Add(this.flowLayoutPanel1);
			this.mainContentPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.mainContentPanel.Location = new System.Drawing.Point(7, 48);
			this.mainContentPanel.Name = "mainContentPanel";
			this.mainContentPanel.Size = new System.Drawing.Size(406, 106);
			this.mainContentPanel.TabIndex = 7;
			this.mainContentPanel.WrapContents = false;
			// 
			// Options
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.Controls.Add(this.mainContentPanel);
			this.Name = "Options";
			this.Size = new System.Drawing.Size(435, 171);
			this.Title = "Options";
			this.Controls.SetChildIndex(this.mainContentPanel, 0);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.mainContentPanel.ResumeLayout(false);
			this.mainContentPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ComboBox weekStartsOnCombo;
        private Separator separator1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FlowLayoutPanel mainContentPanel;
	}
}

namespace Cyvavo.TimeLimits.DiagnosticsClient
{
	partial class Home
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Home));
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.status = new System.Windows.Forms.Label();
            this.sendButton = new System.Windows.Forms.Button();
            this.commentTextBox = new System.Windows.Forms.TextBox();
            this.emailTextBox = new System.Windows.Forms.TextBox();
            this.emailCaption = new System.Windows.Forms.Label();
            this.commentCaption = new System.Windows.Forms.Label();
            this.doneButton = new System.Windows.Forms.Button();
            this.actionButtonFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.decompressMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openErrorReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileToDecompressDialog = new System.Windows.Forms.OpenFileDialog();
            this.mainContentPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.actionButtonFlowPanel.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.mainContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Background_DoWork);
            this.worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Background_ProgressChanged);
            // 
            // status
            // 
            resources.ApplyResources(this.status, "status");
            this.status.BackColor = System.Drawing.SystemColors.ControlLight;
            this.status.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.status.ForeColor = System.Drawing.Color.Black;
            this.status.MaximumSize = new System.Drawing.Size(500, 0);
            this.status.MinimumSize = new System.Drawing.Size(500, 150);
            this.status.Name = "status";
            // 
            // sendButton
            // 
            resources.ApplyResources(this.sendButton, "sendButton");
            this.sendButton.Name = "sendButton";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // commentTextBox
            // 
            resources.ApplyResources(this.commentTextBox, "commentTextBox");
            this.commentTextBox.Name = "commentTextBox";
            // 
            // emailTextBox
            // 
            resources.ApplyResources(this.emailTextBox, "emailTextBox");
            this.emailTextBox.Name = "emailTextBox";
            // 
            // emailCaption
            // 
            resources.ApplyResources(this.emailCaption, "emailCaption");
            this.emailCaption.Name = "emailCaption";
            // 
            // commentCaption
            // 
            resources.ApplyResources(this.commentCaption, "commentCaption");
            this.commentCaption.Name = "commentCaption";
            // 
            // doneButton
            // 
            resources.ApplyResources(this.doneButton, "doneButton");
            this.doneButton.MinimumSize = new System.Drawing.Size(100, 0);
            this.doneButton.Name = "doneButton";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // actionButtonFlowPanel
            // 
            resources.ApplyResources(this.actionButtonFlowPanel, "actionButtonFlowPanel");
            this.actionButtonFlowPanel.Controls.Add(this.sendButton);
            this.actionButtonFlowPanel.Controls.Add(this.doneButton);
            this.actionButtonFlowPanel.Name = "actionButtonFlowPanel";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.decompressMenuItem,
            this.openErrorReportToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // decompressMenuItem
            // 
            this.decompressMenuItem.Name = "decompressMenuItem";
            resources.ApplyResources(this.decompressMenuItem, "decompressMenuItem");
            this.decompressMenuItem.Click += new System.EventHandler(this.DecompressMenuItem_Click);
            // 
            // openErrorReportToolStripMenuItem
            // 
            this.openErrorReportToolStripMenuItem.Name = "openErrorReportToolStripMenuItem";
            resources.ApplyResources(this.openErrorReportToolStripMenuItem, "openErrorReportToolStripMenuItem");
            this.openErrorReportToolStripMenuItem.Click += new System.EventHandler(this.OpenErrorReportToolStripMenuItem_Click);
            // 
            // openFileToDecompressDialog
            // 
            this.openFileToDecompressDialog.FileName = "openFileDialog1";
            this.openFileToDecompressDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileToDecompress_FileOk);
            // 
            // mainContentPanel
            // 
            resources.ApplyResources(this.mainContentPanel, "mainContentPanel");
            this.mainContentPanel.Controls.Add(this.status);
            this.mainContentPanel.Controls.Add(this.emailCaption);
            this.mainContentPanel.Controls.Add(this.emailTextBox);
            this.mainContentPanel.Controls.Add(this.commentCaption);
            this.mainContentPanel.Controls.Add(this.commentTextBox);
            this.mainContentPanel.Controls.Add(this.actionButtonFlowPanel);
            this.mainContentPanel.Name = "mainContentPanel";
            // 
            // Home
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.mainContentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Home";
            this.actionButtonFlowPanel.ResumeLayout(false);
            this.actionButtonFlowPanel.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.mainContentPanel.ResumeLayout(false);
            this.mainContentPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
		private System.ComponentModel.BackgroundWorker worker;
		private System.Windows.Forms.Label status;
		private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.TextBox commentTextBox;
        private System.Windows.Forms.TextBox emailTextBox;
        private System.Windows.Forms.Label emailCaption;
        private System.Windows.Forms.Label commentCaption;
        private System.Windows.Forms.Button doneButton;
        private System.Windows.Forms.FlowLayoutPanel actionButtonFlowPanel;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem decompressMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileToDecompressDialog;
        private System.Windows.Forms.ToolStripMenuItem openErrorReportToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel mainContentPanel;
    }
}

/*
 * A topmost Windows Forms dialog that tells the user they can't use the computer now.
 * UpdateQuickReport fills its message from a QuickReportData. Log Off and Switch Users clicks are
 * passed on to subscribers as events. The constructor also shows a CriticalMessengerBackground
 * form. It then starts a thread-pool wait on the given ManualResetEvent; once that event is set,
 * the form's UI thread exits its message loop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.ClientCommon.Properties;

using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.StatusMonitor {
public class OutOfTime : Form {

	#region InitializeComponent

	private IContainer components;
	private Label summaryLabel;
	private Button logOffButton;
	private Button switchUserButton;
	private ToolTip toolTip;
	private FlowLayoutPanel buttonPanel;
	private Label outOfTimeMessage;
	private FlowLayoutPanel statusMessagePanel;
	private Panel iconPanel;
	private PictureBox iconBox;

	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		components = new Container();
		summaryLabel = new Label();
		logOffButton = new Button();
		switchUserButton = new Button();
		toolTip = new ToolTip(components);
		buttonPanel = new FlowLayoutPanel();
		outOfTimeMessage = new Label();
		statusMessagePanel = new FlowLayoutPanel();
		iconPanel = new Panel();
		iconBox = new PictureBox();
		buttonPanel.SuspendLayout();
		statusMessagePanel.SuspendLayout();
		iconPanel.SuspendLayout();
		((ISupportInitialize)(iconBox)).BeginInit();
		this.SuspendLayout();

		summaryLabel.AutoSize = true;
		summaryLabel.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		summaryLabel.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
		summaryLabel.Location = new System.Drawing.Point(8, 10);
		summaryLabel.Margin = new Padding(3, 0, 3, 3);
		summaryLabel.Name = "summaryLabel";
		summaryLabel.Padding = new Padding(0, 0, 0, 3);
		summaryLabel.Size = new System.Drawing.Size(319, 26);
		summaryLabel.TabIndex = 0;
		summaryLabel.Text = "You can't use the computer now";

		logOffButton.AutoSize = true;
		logOffButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		logOffButton.Location = new System.Drawing.Point(299, 9);
		logOffButton.MinimumSize = new System.Drawing.Size(100, 0);
		logOffButton.Name = "logOffButton";
		logOffButton.Size = new System.Drawing.Size(100, 26);
		logOffButton.TabIndex = 1;
		logOffButton.Text = "Log Off";
		toolTip.SetToolTip(logOffButton, "Save your game or work and close all programs and files.");
		logOffButton.UseVisualStyleBackColor = true;
		logOffButton.Click += new System.EventHandler(this.LogOffButton_Click);

		switchUserButton.AutoSize = true;
		switchUserButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		switchUserButton.Location = new System.Drawing.Point(196, 9);
		switchUserButton.Margin = new Padding(3, 3, 0, 3);
		switchUserButton.MinimumSize = new System.Drawing.Size(100, 0);
		switchUserButton.Name = "switchUserButton";
		switchUserButton.Size = new System.Drawing.Size(100, 26);
		switchUserButton.TabIndex = 2;
		switchUserButton.Text = "Switch Users";
		toolTip.SetToolTip(switchUserButton, "Allow someone else to use the computer without closing your programs and files first.");
		switchUserButton.UseVisualStyleBackColor = true;
		switchUserButton.Click += new System.EventHandler(this.SwitchUserButton_Click);

		buttonPanel.AutoSize = true;
		buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		buttonPanel.Controls.Add(logOffButton);
		buttonPanel.Controls.Add(switchUserButton);
		buttonPanel.Dock = DockStyle.Bottom;
		buttonPanel.FlowDirection = FlowDirection.RightToLeft;
		buttonPanel.Location = new System.Drawing.Point(0, 190);
		buttonPanel.Margin = new Padding(3, 4, 3, 4);
		buttonPanel.Name = "buttonPanel";
		buttonPanel.Padding = new Padding(6);
		buttonPanel.Size = new System.Drawing.Size(414, 44);
		buttonPanel.TabIndex = 7;
		buttonPanel.WrapContents = false;

		outOfTimeMessage.AutoSize = true;
		outOfTimeMessage.Location = new System.Drawing.Point(11, 39);
		outOfTimeMessage.Margin = new Padding(6, 0, 3, 0);
		outOfTimeMessage.MaximumSize = new System.Drawing.Size(400, 0);
		outOfTimeMessage.Name = "outOfTimeMessage";
		outOfTimeMessage.Size = new System.Drawing.Size(165, 16);
		outOfTimeMessage.TabIndex = 11;
		outOfTimeMessage.Text = "(out of time message here)";

		statusMessagePanel.AutoScroll = true;
		statusMessagePanel.AutoSize = true;
		statusMessagePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		statusMessagePanel.BackColor = System.Drawing.Color.White;
		statusMessagePanel.Controls.Add(summaryLabel);
		statusMessagePanel.Controls.Add(outOfTimeMessage);
		statusMessagePanel.Dock = DockStyle.Fill;
		statusMessagePanel.FlowDirection = FlowDirection.TopDown;
		statusMessagePanel.Location = new System.Drawing.Point(47, 0);
		statusMessagePanel.Name = "statusMessagePanel";
		statusMessagePanel.Padding = new Padding(5, 10, 10, 10);
		statusMessagePanel.Size = new System.Drawing.Size(367, 190);
		statusMessagePanel.TabIndex = 12;
		statusMessagePanel.WrapContents = false;

		iconPanel.AutoSize = true;
		iconPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		iconPanel.BackColor = System.Drawing.Color.White;
		iconPanel.Controls.Add(iconBox);
		iconPanel.Dock = DockStyle.Left;
		iconPanel.Location = new System.Drawing.Point(0, 0);
		iconPanel.Name = "iconPanel";
		iconPanel.Size = new System.Drawing.Size(47, 190);
		iconPanel.TabIndex = 12;

		iconBox.Location = new System.Drawing.Point(12, 12);
		iconBox.Name = "iconBox";
		iconBox.Size = new System.Drawing.Size(32, 32);
		iconBox.SizeMode = PictureBoxSizeMode.AutoSize;
		iconBox.TabIndex = 0;
		iconBox.TabStop = false;

		AcceptButton = logOffButton;
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;
		this.ClientSize = new System.Drawing.Size(414, 234);
		this.ControlBox = false;
		this.Controls.Add(statusMessagePanel);
		this.Controls.Add(iconPanel);
		this.Controls.Add(buttonPanel);
		this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		Margin = new Padding(3, 4, 3, 4);
		this.MinimumSize = new System.Drawing.Size(430, 250);
		this.Name = "OutOfTime";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "TimesUpKidz";
		this.TopMost = true;
		this.Load += new System.EventHandler(this.OutOfTime_Load);
		buttonPanel.ResumeLayout(false);
		buttonPanel.PerformLayout();
		statusMessagePanel.ResumeLayout(false);
		statusMessagePanel.PerformLayout();
		iconPanel.ResumeLayout(false);
		iconPanel.PerformLayout();
		((ISupportInitialize)(iconBox)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion // InitializeComponent

	public OutOfTime(ManualResetEvent closeFormEvent) {
		InitializeComponent();

		new CriticalMessengerBackground().Show();

		// Watch for a request to close from another thread
		ThreadPool.QueueUserWorkItem(delegate {
			// Holds a pool thread until another thread sets the event. The handle is then closed,
			// so callers must not wait on or set it again.
			closeFormEvent.WaitOne();
			closeFormEvent.Close();
			try {
				// ExitThread has to run on the thread that owns the form's message loop, so Invoke
				// marshals it there. Invoke throws if the window handle was never created.
				Invoke((MethodInvoker)delegate {
					Application.ExitThread();
				});
			}
			catch (InvalidOperationException) {
				// We're trying to close the form without ever showing it, which triggers an exception in .NET.
			}
		});
	}

	public void UpdateQuickReport(QuickReportData report) {
		outOfTimeMessage.Text = report.ToOutOfTimeMessage();
	}

	#region Buttons

	public event EventHandler<EventArgs> ClickLogOff;

	public event EventHandler<EventArgs> ClickSwitchUser;

	#endregion

	#region Event handlers

	private void LogOffButton_Click(object sender, EventArgs e) {
		OnClickLogOff(EventArgs.Empty);
	}

	protected virtual void OnClickLogOff(EventArgs e) {
		// Copying to a local before the null check stops a subscriber removed on another thread
		// from causing a call through null.
		EventHandler<EventArgs> clickLogOff = ClickLogOff;
		if (clickLogOff != null) {
			clickLogOff(this, e);
		}
	}

	private void SwitchUserButton_Click(object sender, EventArgs e) {
		OnClickSwitchUser(EventArgs.Empty);
	}

	protected virtual void OnClickSwitchUser(EventArgs e) {
		EventHandler<EventArgs> clickSwitchUser = ClickSwitchUser;
		if (clickSwitchUser != null) {
			clickSwitchUser(this, e);
		}
	}

	private void OutOfTime_Load(object sender, EventArgs e) {
		// The image is loaded from the shared Resources icon when the form loads, not in
		// InitializeComponent.
		iconBox.Image = Resources.AlarmClock.ToBitmap();
	}

	protected override void OnLoad(EventArgs e) {
		// Fonts are remapped before base.OnLoad raises Load, so OutOfTime_Load and any other Load
		// handlers see the mapped fonts.
		FontMapper.Current.MapFonts(this, DesignMode);
		base.OnLoad(e);
	}

	#endregion // Event handlers
}

}

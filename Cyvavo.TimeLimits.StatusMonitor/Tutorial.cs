/*
 * A tutorial window about computer time limits, shown or hidden by ShowOrHideAsNecessary. The
 * choice depends on the time left and a persisted HideTutorial option. Ticking the checkbox and
 * pressing Close writes HideTutorial = true through the persister, so later calls keep the window
 * hidden.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.ClientCommon;

namespace Cyvavo.TimeLimits.StatusMonitor {

public class Tutorial : Form, ITutorial {

	/// <summary>
	/// These are public, mutable static fields, so every Tutorial instance shares them. Both bounds
	/// are inclusive: exactly 5 minutes or exactly 6 hours shows the form, while 4 minutes or 6
	/// hours 1 minute hides it.
	/// </summary>
	public static TimeSpan MinimumTimeLeft = TimeSpan.FromMinutes(5);
	public static TimeSpan MaximumTimeLeft = TimeSpan.FromHours(6);

	private IPersister<ChildOptions> persister;

	/// <param name="persister">Used to determine if the user wants to see the tutorial again.</param>
	public Tutorial(IPersister<ChildOptions> persister) {
		this.persister = persister;
		InitializeComponent();
	}

	/// <summary>Same as Tutorial(IPersister&lt;ChildOptions&gt;), but reads options using ChildOptionsPersister, which may not be the right one.</summary>
	public Tutorial() : this(new ChildOptionsPersister()) {}

	public void ShowOrHideAsNecessary(TimeSpan timeLeft) {
		if (this.Disposing || this.IsDisposed) {
			return; // The form may have been disposed by the call to Show() or  Hide(), or closed
		}
		// Because || short-circuits, the options are read through the persister only when timeLeft
		// is inside the range.
		if ((timeLeft < MinimumTimeLeft) || (timeLeft > MaximumTimeLeft) || this.persister.Open().HideTutorial) {
			this.Hide();
		}
		else {
			this.Show();
		}
	}

	private void CloseButton_Click(object sender, EventArgs e) {
		if (this.hideTutorialForever.Checked) {
			// Reads the current options, sets only HideTutorial and saves them. If the box is
			// unchecked, nothing is written.
			ChildOptions options = this.persister.Open();
			options.HideTutorial = true;
			this.persister.Save(options);
		}
		// Always hide it from view or the user will think that nothing was done
		this.Hide();
	}

	#region InitializeComponents

	private IContainer components;
	private Button closeButton;
	private Label titleLabel;
	private Label tutorialText;
	private CheckBox hideTutorialForever;
	private FlowLayoutPanel contentsPanel;
	private FlowLayoutPanel buttonContainer;

	protected override void Dispose( bool disposing ) {
		if ( disposing && (components != null) )	{
			components.Dispose();
		}
		base.Dispose( disposing );
	}

	private void InitializeComponent() {
		closeButton = new Button();
		titleLabel = new Label();
		tutorialText = new Label();
		hideTutorialForever = new CheckBox();
		contentsPanel = new FlowLayoutPanel();
		buttonContainer = new FlowLayoutPanel();
		contentsPanel.SuspendLayout();
		buttonContainer.SuspendLayout();
		SuspendLayout();

		closeButton.AutoSize = true;
		closeButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		closeButton.Location = new System.Drawing.Point(445, 10);
		closeButton.Margin = new Padding(0, 3, 3, 3);
		closeButton.MinimumSize = new System.Drawing.Size(90, 0);
		closeButton.Name = "closeButton";
		closeButton.Size = new System.Drawing.Size(90, 26);
		closeButton.TabIndex = 0;
		closeButton.Text = "Close";
		closeButton.UseVisualStyleBackColor = true;
		closeButton.Click += new System.EventHandler(this.CloseButton_Click);

		titleLabel.AutoSize = true;
		titleLabel.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		titleLabel.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
		titleLabel.Location = new System.Drawing.Point(9, 9);
		titleLabel.Margin = new Padding(0, 0, 3, 10);
		titleLabel.Name = "titleLabel";
		titleLabel.Size = new System.Drawing.Size(273, 23);
		titleLabel.TabIndex = 1;
		titleLabel.Text = "About computer time limits";
		this.tutorialText.AutoSize = true;
		this.tutorialText.Location = new System.Drawing.Point(12, 42);
		this.tutorialText.Margin = new Padding(3, 0, 3, 3);
		this.tutorialText.MaximumSize = new System.Drawing.Size(450, 0);
		this.tutorialText.Name = "tutorialText";
		this.tutorialText.Size = new System.Drawing.Size(445, 208);
		this.tutorialText.TabIndex = 2;
		this.tutorialText.Text = @"Kids, you're probably already quite familiar with how to get time on the computer...

To play on the computer before or after your assigned time, get an adult to add bonus time.

";

		this.hideTutorialForever.AutoSize = true;
		this.hideTutorialForever.Location = new System.Drawing.Point(263, 14);
		this.hideTutorialForever.Margin = new Padding(25, 7, 3, 3);
		this.hideTutorialForever.Name = "hideTutorialForever";
		this.hideTutorialForever.Size = new System.Drawing.Size(179, 20);
		this.hideTutorialForever.TabIndex = 3;
		this.hideTutorialForever.Text = "Do not show me this again";
		this.hideTutorialForever.UseVisualStyleBackColor = true;

		contentsPanel.AutoScroll = true;
		contentsPanel.AutoSize = true;
		contentsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		contentsPanel.BackColor = System.Drawing.SystemColors.Window;
		contentsPanel.Controls.AddRange(new Control[] { titleLabel, tutorialText });
		contentsPanel.Dock = DockStyle.Fill;
		contentsPanel.FlowDirection = FlowDirection.TopDown;
		contentsPanel.Location = new System.Drawing.Point(0, 0);
		contentsPanel.Name = "contentsPanel";
		contentsPanel.Padding = new Padding(9);
		contentsPanel.Size = new System.Drawing.Size(552, 338);
		contentsPanel.TabIndex = 13;
		contentsPanel.WrapContents = false;

		buttonContainer.AutoSize = true;
		buttonContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		buttonContainer.Controls.Add(closeButton);
		buttonContainer.Controls.Add(hideTutorialForever);
		buttonContainer.Dock = DockStyle.Bottom;
		buttonContainer.FlowDirection = FlowDirection.RightToLeft;
		buttonContainer.Location = new System.Drawing.Point(0, 338);
		buttonContainer.Margin = new Padding(3, 20, 3, 3);
		buttonContainer.Name = "buttonContainer";
		buttonContainer.Padding = new Padding(7);
		buttonContainer.Size = new System.Drawing.Size(552, 46);
		buttonContainer.TabIndex = 13;
		buttonContainer.WrapContents = false;

		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;
		this.ClientSize = new System.Drawing.Size(552, 384);
		this.Controls.Add(contentsPanel);
		this.Controls.Add(buttonContainer);
		this.ControlBox = false;
		this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		Margin = new Padding(3, 4, 3, 4);
		this.Name = "Tutorial";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "TimesUpKidz";
		contentsPanel.ResumeLayout(false);
		contentsPanel.PerformLayout();
		buttonContainer.ResumeLayout(false);
		buttonContainer.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	protected override void OnLoad(EventArgs e) {
		// Runs before base.OnLoad so the fonts are remapped before the Load event fires.
		FontMapper.Current.MapFonts(this, DesignMode);
		base.OnLoad(e);
	}

	#endregion // InitializeComponent
}

}

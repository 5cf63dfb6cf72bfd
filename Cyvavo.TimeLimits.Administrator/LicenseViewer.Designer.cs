using System;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Administrator
{
	partial class LicenseViewer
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
			this.registeredToCaption = new System.Windows.Forms.Label();
			this.serialCaption = new System.Windows.Forms.Label();
			this.expireCaption = new System.Windows.Forms.Label();
			this.expireLabel = new System.Windows.Forms.Label();
			this.serialLabel = new System.Windows.Forms.Label();
			this.registeredToLabel = new System.Windows.Forms.Label();
			this.doneButton = new System.Windows.Forms.Button();
			this.copyrightLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.termsLink = new System.Windows.Forms.LinkLabel();
			this.sendErrorReportLink = new System.Windows.Forms.LinkLabel();
			this.mainContentPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.keyDataPanel = new System.Windows.Forms.TableLayoutPanel();
			this.enterProductKeyLink = new System.Windows.Forms.LinkLabel();
			this.whenLimitsChangedLink = new System.Windows.Forms.LinkLabel();
			this.turnOnVerboseLogging = new System.Windows.Forms.LinkLabel();
			this.turnOffVerboseLogging = new System.Windows.Forms.LinkLabel();
			this.mainContentPanel.SuspendLayout();
			this.keyDataPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// registeredToCaption
			// 
			this.registeredToCaption.AutoSize = true;
			this.registeredToCaption.Location = new System.Drawing.Point(0, 16);
			this.registeredToCaption.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.registeredToCaption.Name = "registeredToCaption";
			this.registeredToCaption.Size = new System.Drawing.Size(89, 16);
			this.registeredToCaption.TabIndex = 2;
			this.registeredToCaption.Text = "Registered to:";
			// 
			// serialCaption
			// 
			this.serialCaption.AutoSize = true;
			this.serialCaption.Location = new System.Drawing.Point(0, 32);
			this.serialCaption.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.serialCaption.Name = "serialCaption";
			this.serialCaption.Size = new System.Drawing.Size(144, 16);
			this.serialCaption.TabIndex = 3;
			this.serialCaption.Text = "Serial number (partial):";
			// 
			// expireCaption
			// 
			this.expireCaption.AutoSize = true;
			this.expireCaption.Location = new System.Drawing.Point(0, 0);
			this.expireCaption.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.expireCaption.Name = "expireCaption";
			this.expireCaption.Size = new System.Drawing.Size(54, 16);
			this.expireCaption.TabIndex = 4;
			this.expireCaption.Text = "Expires:";
			// 
			// expireLabel
			// 
			this.expireLabel.AutoSize = true;
			this.expireLabel.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.expireLabel.Location = new System.Drawing.Point(150, 0);
			this.expireLabel.Name = "expireLabel";
			this.expireLabel.Size = new System.Drawing.Size(72, 16);
			this.expireLabel.TabIndex = 7;
			this.expireLabel.Text = "5/1/2008";
			// 
			// serialLabel
			// 
			this.serialLabel.AutoSize = true;
			this.serialLabel.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.serialLabel.Location = new System.Drawing.Point(150, 32);
			this.serialLabel.Name = "serialLabel";
			this.serialLabel.Size = new System.Drawing.Size(144, 16);
			this.serialLabel.TabIndex = 6;
			this.serialLabel.Text = "ABCDE-12345-ABCDE";
			// 
			// registeredToLabel
			// 
			this.registeredToLabel.AutoSize = true;
			this.registeredToLabel.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.registeredToLabel.Location = new System.Drawing.Point(150, 16);
			this.registeredToLabel.Name = "registeredToLabel";
			this.registeredToLabel.Size = new System.Drawing.Size(120, 16);
			this.registeredToLabel.TabIndex = 5;
			this.registeredToLabel.Text = "JANE SAMPLE";
			// 
			// doneButton
			// 
			this.doneButton.AutoSize = true;
			this.doneButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.doneButton.Location = new System.Drawing.Point(3, 243);
			this.doneButton.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
			this.doneButton.MinimumSize = new System.Drawing.Size(90, 0);
			this.doneButton.Name = "doneButton";
			this.doneButton.Size = new System.Drawing.Size(90, 26);
			this.doneButton.TabIndex = 8;
			this.doneButton.Text = "Done";
			this.doneButton.UseVisualStyleBackColor = true;
			this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
			// 
			// copyrightLabel
			// 
			this.copyrightLabel.AutoSize = true;
			this.copyrightLabel.Location = new System.Drawing.Point(3, 16);
			this.copyrightLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
			this.copyrightLabel.Name = "copyrightLabel";
			this.copyrightLabel.Size = new System.Drawing.Size(281, 16);
			this.copyrightLabel.TabIndex = 16;
			this.copyrightLabel.Text = "\u00A9 2009 Sample Software LLC. All rights reserved";
			// 
			// versionLabel
			// 
			this.versionLabel.AutoSize = true;
			this.versionLabel.Location = new System.Drawing.Point(3, 0);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(106, 16);
			this.versionLabel.TabIndex = 21;
			this.versionLabel.Text = "Version 1.2.3.4.5";
			// 
			// termsLink
			// 
			this.termsLink.AutoSize = true;
			this.termsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.termsLink.Location = new System.Drawing.Point(3, 141);
			this.termsLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
			this.termsLink.Name = "termsLink";
			this.termsLink.Size = new System.Drawing.Size(140, 16);
			this.termsLink.TabIndex = 23;
			this.termsLink.TabStop = true;
			this.termsLink.Text = "Software license terms";
			this.termsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.termsLink_LinkClicked);
			// 
			// sendErrorReportLink
			// 
			this.sendErrorReportLink.AutoSize = true;
			this.sendErrorReportLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.sendErrorReportLink.Location = new System.Drawing.Point(3, 213);
			this.sendErrorReportLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
			this.sendErrorReportLink.Name = "sendErrorReportLink";
			this.sendErrorReportLink.Size = new System.Drawing.Size(109, 16);
			this.sendErrorReportLink.TabIndex = 26;
			this.sendErrorReportLink.TabStop = true;
			this.sendErrorReportLink.Text = "Send error report";
			this.sendErrorReportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.sendErrorReportLink_LinkClicked);
			// 
			// mainContentPanel
			// 
			this.mainContentPanel.AutoSize = true;
			this.mainContentPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mainContentPanel.Controls.Add(this.versionLabel);
			this.mainContentPanel.Controls.Add(this.copyrightLabel);
			this.mainContentPanel.Controls.Add(this.keyDataPanel);
			this.mainContentPanel.Controls.Add(this.enterProductKeyLink);
			this.mainContentPanel.Controls.Add(this.termsLink);
			this.mainContentPanel.Controls.Add(this.whenLimitsChangedLink);
			this.mainContentPanel.Controls.Add(this.turnOnVerboseLogging);
			this.mainContentPanel.Controls.Add(this.turnOffVerboseLogging);
			this.mainContentPanel.Controls.Add(this.sendErrorReportLink);
			this.mainContentPanel.Controls.Add(this.doneButton);
			this.mainContentPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.mainContentPanel.Location = new System.Drawing.Point(6, 42);
			this.mainContentPanel.Name = "mainContentPanel";
			this.mainContentPanel.Size = new System.Drawing.Size(303, 272);
			this.mainContentPanel.TabIndex = 27;
			this.mainContentPanel.WrapContents = false;
			// 
			// keyDataPanel
			// 
			this.keyDataPanel.AutoSize = true;
			this.keyDataPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.keyDataPanel.ColumnCount = 2;
			this.keyDataPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.keyDataPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.keyDataPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.keyDataPanel.Controls.Add(this.registeredToCaption, 0, 1);
			this.keyDataPanel.Controls.Add(this.registeredToLabel, 1, 1);
			this.keyDataPanel.Controls.Add(this.serialLabel, 1, 2);
			this.keyDataPanel.Controls.Add(this.serialCaption, 0, 2);
			this.keyDataPanel.Controls.Add(this.expireCaption, 0, 0);
			this.keyDataPanel.Controls.Add(this.expireLabel, 1, 0);
			this.keyDataPanel.Location = new System.Drawing.Point(3, 60);
			this.keyDataPanel.Margin = new System.Windows.Forms.Padding(3, 22, 3, 3);
			this.keyDataPanel.Name = "keyDataPanel";
			this.keyDataPanel.RowCount = 3;
			this.keyDataPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.keyDataPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.keyDataPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.keyDataPanel.Size = new System.Drawing.Size(297, 48);
			this.keyDataPanel.TabIndex = 28;
			// 
			// enterProductKeyLink
			// 
			this.enterProductKeyLink.AutoSize = true;
			this.enterProductKeyLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.enterProductKeyLink.Location = new System.Drawing.Point(3, 123);
			this.enterProductKeyLink.Margin = new System.Windows.Forms.Padding(3, 12, 3, 2);
			this.enterProductKeyLink.Name = "enterProductKeyLink";
			this.enterProductKeyLink.Size = new System.Drawing.Size(121, 16);
			this.enterProductKeyLink.TabIndex = 29;
			this.enterProductKeyLink.TabStop = true;
			this.enterProductKeyLink.Text = "Change product key";
			this.enterProductKeyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.enterProductKeyLink_LinkClicked);
			// 
			// whenLimitsChangedLink
			// 
			this.whenLimitsChangedLink.AutoSize = true;
			this.whenLimitsChangedLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.whenLimitsChangedLink.Location = new System.Drawing.Point(3, 159);
			this.whenLimitsChangedLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
			this.whenLimitsChangedLink.Name = "whenLimitsChangedLink";
			this.whenLimitsChangedLink.Size = new System.Drawing.Size(213, 16);
			this.whenLimitsChangedLink.TabIndex = 30;
			this.whenLimitsChangedLink.TabStop = true;
			this.whenLimitsChangedLink.Text = "See when time limits were changed";
			this.whenLimitsChangedLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.whenLimitsChangedLink_LinkClicked);
			// 
			// turnOnVerboseLogging
			// 
			this.turnOnVerboseLogging.AutoSize = true;
			this.turnOnVerboseLogging.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.turnOnVerboseLogging.Location = new System.Drawing.Point(3, 177);
			this.turnOnVerboseLogging.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
			this.turnOnVerboseLogging.Name = "turnOnVerboseLogging";
			this.turnOnVerboseLogging.Size = new System.Drawing.Size(241, 16);
			this.turnOnVerboseLogging.TabIndex = 35;
			this.turnOnVerboseLogging.TabStop = true;
			this.turnOnVerboseLogging.Text = "Turn on verbose diagnostic error logging";
			this.turnOnVerboseLogging.Visible = false;
			this.turnOnVerboseLogging.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.turnOnVerboseLogging_LinkClicked);
			// 
			// turnOffVerboseLogging
			// 
			this.turnOffVerboseLogging.AutoSize = true;
			this.turnOffVerboseLogging.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.turnOffVerboseLogging.Location = new System.Drawing.Point(3, 195);
			this.turnOffVerboseLogging.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
			this.turnOffVerboseLogging.Name = "turnOffVerboseLogging";
			this.turnOffVerboseLogging.Size = new System.Drawing.Size(292, 16);
			this.turnOffVerboseLogging.TabIndex = 36;
			this.turnOffVerboseLogging.TabStop = true;
			this.turnOffVerboseLogging.Text = "Use default (not verbose) diagnostic error logging";
			this.turnOffVerboseLogging.Visible = false;
			this.turnOffVerboseLogging.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.turnOffVerboseLogging_LinkClicked);
			// 
			// LicenseViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.Controls.Add(this.mainContentPanel);
			this.Name = "LicenseViewer";
			this.Size = new System.Drawing.Size(397, 380);
			this.Title = "About this software";
			this.Controls.SetChildIndex(this.mainContentPanel, 0);
			this.mainContentPanel.ResumeLayout(false);
			this.mainContentPanel.PerformLayout();
			this.keyDataPanel.ResumeLayout(false);
			this.keyDataPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private Label registeredToCaption;
		private Label serialCaption;
		private Label expireCaption;
		private Label expireLabel;
		private Label serialLabel;
		private Label registeredToLabel;
		private Button doneButton;
		private Label copyrightLabel;
		private Label versionLabel;
		private LinkLabel termsLink;
		private LinkLabel sendErrorReportLink;
		private FlowLayoutPanel mainContentPanel;
		private TableLayoutPanel keyDataPanel;
		private LinkLabel enterProductKeyLink;
		private LinkLabel whenLimitsChangedLink;
		private LinkLabel turnOnVerboseLogging;
		private LinkLabel turnOffVerboseLogging;
	}
}

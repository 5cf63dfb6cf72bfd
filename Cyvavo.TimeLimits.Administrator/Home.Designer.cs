namespace Cyvavo.TimeLimits.Administrator
{
    partial class Home
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.personSelector = new PersonSelector();
            this.manageUsersLink = new System.Windows.Forms.LinkLabel();
            this.licenseSummary = new LicenseSummary();
            this.webSiteLink = new System.Windows.Forms.LinkLabel();
            this.helpLink = new System.Windows.Forms.LinkLabel();
            this.aboutSoftwareLink = new System.Windows.Forms.LinkLabel();
            this.historyTab = new System.Windows.Forms.TabPage();
            this.historyChart = new Cyvavo.TimeLimits.ClientCommon.HistoryChart();
            this.timeLimitsTab = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.createTypicalLimitsButton = new System.Windows.Forms.Button();
            this.changeTypicalLimitsLink = new Cyvavo.TimeLimits.ClientCommon.DelimitedLinkLabel();
            this.isAdministratorWarningLink = new Cyvavo.TimeLimits.ClientCommon.DelimitedLinkLabel();
            this.calendarReport = new Cyvavo.TimeLimits.ClientCommon.CalendarReport();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.actionButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lockComputerLink = new System.Windows.Forms.LinkLabel();
            this.leftColumnPanel = new System.Windows.Forms.Panel();
            this.historyTab.SuspendLayout();
            this.timeLimitsTab.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.actionButtonPanel.SuspendLayout();
            this.leftColumnPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // personSelector
            // 
            this.personSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.personSelector.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.personSelector.Location = new System.Drawing.Point(0, 0);
            this.personSelector.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.personSelector.Name = "personSelector";
            this.personSelector.Size = new System.Drawing.Size(198, 253);
            this.personSelector.TabIndex = 0;
            this.personSelector.ListChanged += new System.EventHandler(this.PersonSelector_ListChanged);
            // 
            // manageUsersLink
            // 
            this.manageUsersLink.AutoSize = true;
            this.manageUsersLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.manageUsersLink.Location = new System.Drawing.Point(3, 261);
            this.manageUsersLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.manageUsersLink.Name = "manageUsersLink";
            this.manageUsersLink.Size = new System.Drawing.Size(192, 16);
            this.manageUsersLink.TabIndex = 6;
            this.manageUsersLink.TabStop = true;
            this.manageUsersLink.Text = "Manage Windows user accounts";
            this.manageUsersLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ManageUsersLink_LinkClicked);
            // 
            // licenseSummary
            // 
            this.licenseSummary.AutoSize = true;
            this.licenseSummary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.licenseSummary.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.licenseSummary.Location = new System.Drawing.Point(2, 138);
            this.licenseSummary.Margin = new System.Windows.Forms.Padding(2, 0, 0, 8);
            this.licenseSummary.Name = "licenseSummary";
            this.licenseSummary.Size = new System.Drawing.Size(169, 79);
            this.licenseSummary.TabIndex = 2;
            this.licenseSummary.Visible = false;
            this.licenseSummary.ClickInstallLicense += new System.EventHandler(this.LicenseSummary_ClickInstall);
            // 
            // webSiteLink
            // 
            this.webSiteLink.AutoSize = true;
            this.webSiteLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.webSiteLink.Location = new System.Drawing.Point(3, 297);
            this.webSiteLink.Name = "webSiteLink";
            this.webSiteLink.Size = new System.Drawing.Size(137, 16);
            this.webSiteLink.TabIndex = 8;
            this.webSiteLink.TabStop = true;
            this.webSiteLink.Text = "www.product.example";
            this.webSiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.WebSiteLink_LinkClicked);
            // 
            // helpLink
            // 
            this.helpLink.AutoSize = true;
            this.helpLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.helpLink.Location = new System.Drawing.Point(3, 225);
            this.helpLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(33, 16);
            this.helpLink.TabIndex = 4;
            this.helpLink.TabStop = true;
            this.helpLink.Text = "Help";
            this.helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Help_LinkClicked);
            // 
            // aboutSoftwareLink
            // 
            this.aboutSoftwareLink.AutoSize = true;
            this.aboutSoftwareLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.aboutSoftwareLink.Location = new System.Drawing.Point(3, 279);
            this.aboutSoftwareLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.aboutSoftwareLink.Name = "aboutSoftwareLink";
            this.aboutSoftwareLink.Size = new System.Drawing.Size(119, 16);
            this.aboutSoftwareLink.TabIndex = 7;
            this.aboutSoftwareLink.TabStop = true;
            this.aboutSoftwareLink.Text = "About this software";
            this.aboutSoftwareLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AboutSoftware_LinkClicked);
            // 
            // historyTab
            // 
            this.historyTab.Controls.Add(this.historyChart);
            this.historyTab.Location = new System.Drawing.Point(4, 25);
            this.historyTab.Name = "historyTab";
            this.historyTab.Padding = new System.Windows.Forms.Padding(3);
            this.historyTab.Size = new System.Drawing.Size(560, 537);
            this.historyTab.TabIndex = 1;
            this.historyTab.Text = "History Charts";
            this.historyTab.UseVisualStyleBackColor = true;
            // 
            // historyChart
            // 
            this.historyChart.BackColor = System.Drawing.Color.White;
            this.historyChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyChart.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.historyChart.Location = new System.Drawing.Point(3, 3);
            this.historyChart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.historyChart.Name = "historyChart";
            this.historyChart.Size = new System.Drawing.Size(554, 531);
            this.historyChart.TabIndex = 10;
            // 
            // timeLimitsTab
            // 
            this.timeLimitsTab.Controls.Add(this.flowLayoutPanel1);
            this.timeLimitsTab.Location = new System.Drawing.Point(4, 25);
            this.timeLimitsTab.Name = "timeLimitsTab";
            this.timeLimitsTab.Padding = new System.Windows.Forms.Padding(3);
            this.timeLimitsTab.Size = new System.Drawing.Size(560, 537);
            this.timeLimitsTab.TabIndex = 0;
            this.timeLimitsTab.Text = "Time Limits";
            this.timeLimitsTab.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.createTypicalLimitsButton);
            this.flowLayoutPanel1.Controls.Add(this.changeTypicalLimitsLink);
            this.flowLayoutPanel1.Controls.Add(this.isAdministratorWarningLink);
            this.flowLayoutPanel1.Controls.Add(this.calendarReport);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(554, 531);
            this.flowLayoutPanel1.TabIndex = 5;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // createTypicalLimitsButton
            // 
            this.createTypicalLimitsButton.AutoSize = true;
            this.createTypicalLimitsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.createTypicalLimitsButton.Location = new System.Drawing.Point(8, 8);
            this.createTypicalLimitsButton.MinimumSize = new System.Drawing.Size(100, 0);
            this.createTypicalLimitsButton.Name = "createTypicalLimitsButton";
            this.createTypicalLimitsButton.Size = new System.Drawing.Size(120, 26);
            this.createTypicalLimitsButton.TabIndex = 4;
            this.createTypicalLimitsButton.Text = "Set time limits for";
            this.createTypicalLimitsButton.UseVisualStyleBackColor = true;
            this.createTypicalLimitsButton.Visible = false;
            this.createTypicalLimitsButton.Click += new System.EventHandler(this.CreateTypicalLimitsButton_Click);
            // 
            // changeTypicalLimitsLink
            // 
            this.changeTypicalLimitsLink.AutoSize = true;
            this.changeTypicalLimitsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.changeTypicalLimitsLink.Location = new System.Drawing.Point(8, 37);
            this.changeTypicalLimitsLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.changeTypicalLimitsLink.MaximumSize = new System.Drawing.Size(600, 0);
            this.changeTypicalLimitsLink.Name = "changeTypicalLimitsLink";
            this.changeTypicalLimitsLink.Size = new System.Drawing.Size(200, 16);
            this.changeTypicalLimitsLink.TabIndex = 5;
            this.changeTypicalLimitsLink.TabStop = true;
            this.changeTypicalLimitsLink.Text = "How to change limits text and link";
            this.changeTypicalLimitsLink.Visible = false;
            this.changeTypicalLimitsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ChangeTypicalLimitsLink_LinkClicked);
            // 
            // isAdministratorWarningLink
            // 
            this.isAdministratorWarningLink.AutoSize = true;
            this.isAdministratorWarningLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.isAdministratorWarningLink.Location = new System.Drawing.Point(8, 55);
            this.isAdministratorWarningLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.isAdministratorWarningLink.MaximumSize = new System.Drawing.Size(600, 0);
            this.isAdministratorWarningLink.Name = "isAdministratorWarningLink";
            this.isAdministratorWarningLink.Size = new System.Drawing.Size(243, 16);
            this.isAdministratorWarningLink.TabIndex = 6;
            this.isAdministratorWarningLink.TabStop = true;
            this.isAdministratorWarningLink.Text = "Is an administrator and how to pick them";
            this.isAdministratorWarningLink.Visible = false;
            this.isAdministratorWarningLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.IsAdministratorWarningLink_LinkClicked);
            // 
            // calendarReport
            // 
            this.calendarReport.AutoSize = true;
            this.calendarReport.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calendarReport.Location = new System.Drawing.Point(8, 83);
            this.calendarReport.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.calendarReport.MinimumSize = new System.Drawing.Size(100, 100);
            this.calendarReport.Name = "calendarReport";
            this.calendarReport.Size = new System.Drawing.Size(100, 100);
            this.calendarReport.TabIndex = 0;
            this.calendarReport.ClickDate += new System.EventHandler<Cyvavo.TimeLimits.ClientCommon.CalendarReportClickEventArgs>(this.CalendarReport_ClickDate);
            this.calendarReport.ClickDuration += new System.EventHandler<Cyvavo.TimeLimits.ClientCommon.CalendarReportClickEventArgs>(this.CalendarReport_ClickDuration);
            this.calendarReport.ClickUnlimited += new System.EventHandler<Cyvavo.TimeLimits.ClientCommon.CalendarReportClickEventArgs>(this.CalendarReport_ClickUnlimited);
            this.calendarReport.ClickRevertToTypical += new System.EventHandler<Cyvavo.TimeLimits.ClientCommon.CalendarReportClickEventArgs>(this.CalendarReport_ClickRevertToTypical);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.timeLimitsTab);
            this.tabControl1.Controls.Add(this.historyTab);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(212, 7);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(568, 566);
            this.tabControl1.TabIndex = 16;
            // 
            // actionButtonPanel
            // 
            this.actionButtonPanel.AutoSize = true;
            this.actionButtonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.actionButtonPanel.Controls.Add(this.webSiteLink);
            this.actionButtonPanel.Controls.Add(this.aboutSoftwareLink);
            this.actionButtonPanel.Controls.Add(this.manageUsersLink);
            this.actionButtonPanel.Controls.Add(this.lockComputerLink);
            this.actionButtonPanel.Controls.Add(this.helpLink);
            this.actionButtonPanel.Controls.Add(this.licenseSummary);
            this.actionButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actionButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.BottomUp;
            this.actionButtonPanel.Location = new System.Drawing.Point(0, 253);
            this.actionButtonPanel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.actionButtonPanel.Name = "actionButtonPanel";
            this.actionButtonPanel.Size = new System.Drawing.Size(198, 313);
            this.actionButtonPanel.TabIndex = 17;
            this.actionButtonPanel.WrapContents = false;
            // 
            // lockComputerLink
            // 
            this.lockComputerLink.AutoSize = true;
            this.lockComputerLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lockComputerLink.Location = new System.Drawing.Point(3, 243);
            this.lockComputerLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 2);
            this.lockComputerLink.Name = "lockComputerLink";
            this.lockComputerLink.Size = new System.Drawing.Size(78, 16);
            this.lockComputerLink.TabIndex = 9;
            this.lockComputerLink.TabStop = true;
            this.lockComputerLink.Text = "Security tips";
            this.lockComputerLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LockComputerLink_LinkClicked);
            // 
            // leftColumnPanel
            // 
            this.leftColumnPanel.AutoSize = true;
            this.leftColumnPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.leftColumnPanel.Controls.Add(this.actionButtonPanel);
            this.leftColumnPanel.Controls.Add(this.personSelector);
            this.leftColumnPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftColumnPanel.Location = new System.Drawing.Point(7, 7);
            this.leftColumnPanel.Name = "leftColumnPanel";
            this.leftColumnPanel.Padding = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.leftColumnPanel.Size = new System.Drawing.Size(205, 566);
            this.leftColumnPanel.TabIndex = 18;
            // 
            // Home
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.leftColumnPanel);
            this.Margin = new System.Windows.Forms.Padding(3);
            this.Name = "Home";
            this.Padding = new System.Windows.Forms.Padding(7);
            this.Size = new System.Drawing.Size(787, 580);
            this.Title = "";
            this.Controls.SetChildIndex(this.leftColumnPanel, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.historyTab.ResumeLayout(false);
            this.timeLimitsTab.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.actionButtonPanel.ResumeLayout(false);
            this.actionButtonPanel.PerformLayout();
            this.leftColumnPanel.ResumeLayout(false);
            this.leftColumnPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private PersonSelector personSelector;
        private System.Windows.Forms.LinkLabel manageUsersLink;
        private LicenseSummary licenseSummary;
        private System.Windows.Forms.LinkLabel webSiteLink;
        private System.Windows.Forms.LinkLabel helpLink;
        private System.Windows.Forms.LinkLabel aboutSoftwareLink;
        private Cyvavo.TimeLimits.ClientCommon.CalendarReport calendarReport;
        private System.Windows.Forms.TabPage historyTab;
        private Cyvavo.TimeLimits.ClientCommon.HistoryChart historyChart;
        private System.Windows.Forms.TabPage timeLimitsTab;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Button createTypicalLimitsButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Cyvavo.TimeLimits.ClientCommon.DelimitedLinkLabel changeTypicalLimitsLink;
        private Cyvavo.TimeLimits.ClientCommon.DelimitedLinkLabel isAdministratorWarningLink;
        private System.Windows.Forms.FlowLayoutPanel actionButtonPanel;
        private System.Windows.Forms.Panel leftColumnPanel;
        private System.Windows.Forms.LinkLabel lockComputerLink;
    }
}

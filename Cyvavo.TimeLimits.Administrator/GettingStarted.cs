/*
 * Runs the welcome page of the setup flow, where the parent must accept the terms, can check the
 * live clock, and must open the user-account review before Continue moves on.
 * IsEulaAcceptedAndRecorded and ContinueButton_Click both read the current identity's parent
 * options from the service and fall back to a default ParentOptions when none are stored. Continue
 * marks Eula1 as read, commits it through Browser's privileged commit, and navigates to
 * RegisterEmailAddress only if that commit succeeds. Error icons appear only after Continue has
 * been clicked once, and are refreshed on page entry and when the choice changes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Administrator.Properties;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Navigator;

namespace Cyvavo.TimeLimits.Administrator
{
    public class GettingStarted : PageTemplate
    {
        public GettingStarted()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the current identity has no stored options, the answer comes from a
        /// default-constructed ParentOptions.
        /// </summary>
        public static bool IsEulaAcceptedAndRecorded()
        {
            using (IServiceConnection connection = new ServiceConnection())
            {
                Common.ParentOptions options;
                if (!connection.Service.GetState().ParentOptionsCollection.TryGetValue(Browser.CurrentIdentity.SecurityId, out options))
                {
                    options = new Common.ParentOptions();
                }
                return options.IsMessageRead(Common.ParentMessage.Eula1);
            }
        }

        /// <summary>
        /// Refreshes the icons on return, e.g. after coming back from ManageUsers with
        /// reviewedUsers now true, so a stale review warning clears.
        /// </summary>
        public override void OnPageEnter(EventArgs e)
        {
            base.OnPageEnter(e);
            UpdateErrorMessages();
        }

        private void GoTermsOfUse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Frame.Go(new HtmlViewer(Resources.Terms));
        }

        private void UpdateErrorMessages()
        {
            // Passing null clears an icon, so nothing shows until Continue has been clicked.
            setUpAccountsErrorProvider.SetError(reviewUsersLink, clickedContinue && !reviewedUsers ? Resources.ReviewUserAccounts : null);
            acceptTermsErrorProvider.SetError(declineRadio, clickedContinue && !acceptRadio.Checked ? Resources.YouMustAcceptTerms : null);
        }

        private void ContinueButton_Click(object sender, EventArgs e)
        {
            clickedContinue = true;
            if (acceptRadio.Checked && reviewedUsers)
            {
                bool isCommitted = false;
                using (IServiceConnection connection = new ServiceConnection())
                {
                    Common.ParentOptions options;
                    if (!connection.Service.GetState().ParentOptionsCollection.TryGetValue(Browser.CurrentIdentity.SecurityId, out options))
                    {
                        options = new Common.ParentOptions();
                    }
                    // OR-ing keeps any other message flags already marked read.
                    options.MessagesRead |= Common.ParentMessage.Eula1;
                    // The delegate uses connection, so the commit call stays inside the using
                    // block while the connection is still undisposed.
                    isCommitted = Browser.TryPrivilegedCommit(delegate
                    {
                        connection.Service.SetParentOptions(options);
                    });
                }
                // On a failed commit the page stays put and shows no error of its own.
                if (isCommitted)
                {
                    Frame.Go(new RegisterEmailAddress());
                }
            }
            else
            {
                UpdateErrorMessages();
            }
        }

        /// <summary>
        /// Also fires when Yes is checked, because that unchecks No.
        /// </summary>
        private void DeclineRadio_CheckedChanged(object sender, EventArgs e)
        {
            UpdateErrorMessages();
        }

        private void ReviewUsersLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Set before navigating, so the review counts as done on return even if nothing was
            // changed in ManageUsers.
            reviewedUsers = true;
            Frame.Go(new ManageUsers());
        }

        private void UpdateClockTimer_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            // Runs every second from the timer, with the long date and long time on separate
            // lines.
            dateTimeLabel.Text = String.Format("{0}{1}{2}", now.ToLongDateString(), Environment.NewLine, now.ToLongTimeString());
        }

        private void ChangeTimeDateLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the Windows date and time settings; the page does not wait for it to close.
            Process.Start("control.exe", "date/time");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            continueButton = new Button();
            checkBox3 = new CheckBox();
            termsLink = new LinkLabel();
            declineRadio = new RadioButton();
            acceptRadio = new RadioButton();
            setUpAccountsLabel = new Label();
            label2 = new Label();
            reviewUsersLink = new LinkLabel();
            label1 = new Label();
            changeTimeDateLink = new LinkLabel();
            dateTimeLabel = new Label();
            label4 = new Label();
            updateClockTimer = new Timer(components);
            mainContentPanel = new FlowLayoutPanel();
            setUpAccountsErrorProvider = new ErrorProvider(components);
            acceptTermsErrorProvider = new ErrorProvider(components);
            mainContentPanel.SuspendLayout();
            ((ISupportInitialize)(setUpAccountsErrorProvider)).BeginInit();
            ((ISupportInitialize)(acceptTermsErrorProvider)).BeginInit();
            SuspendLayout();
            //
            // continueButton
            //
            continueButton.AutoSize = true;
            continueButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            continueButton.Location = new Point(3, 327);
            continueButton.Margin = new Padding(3, 24, 3, 3);
            continueButton.MinimumSize = new Size(90, 0);
            continueButton.Name = "continueButton";
            continueButton.Size = new Size(90, 26);
            continueButton.TabIndex = 4;
            continueButton.Text = "Continue";
            continueButton.UseVisualStyleBackColor = true;
            continueButton.Click += new EventHandler(ContinueButton_Click);
            //
            // checkBox3
            //
            checkBox3.AutoSize = true;
            checkBox3.Location = new Point(-15, -15);
            checkBox3.Name = "checkBox3";
            checkBox3.Size = new Size(86, 20);
            checkBox3.TabIndex = 31;
            checkBox3.Text = "checkBox3";
            checkBox3.UseVisualStyleBackColor = true;
            //
            // termsLink
            //
            termsLink.AutoSize = true;
            termsLink.LinkArea = new LinkArea(21, 20);
            termsLink.Location = new Point(3, 34);
            termsLink.Margin = new Padding(3, 18, 0, 0);
            termsLink.Name = "termsLink";
            termsLink.Size = new Size(398, 21);
            termsLink.TabIndex = 32;
            termsLink.TabStop = true;
            termsLink.Text = "1. Do you accept the terms and conditions for using this software?";
            termsLink.UseCompatibleTextRendering = true;
            termsLink.LinkClicked += new LinkLabelLinkClickedEventHandler(GoTermsOfUse_LinkClicked);
            //
            // declineRadio
            //
            declineRadio.AutoSize = true;
            declineRadio.Checked = true;
            declineRadio.Location = new Point(40, 84);
            declineRadio.Margin = new Padding(40, 3, 3, 3);
            declineRadio.Name = "declineRadio";
            declineRadio.Size = new Size(41, 20);
            declineRadio.TabIndex = 33;
            declineRadio.TabStop = true;
            declineRadio.Text = "No";
            declineRadio.UseVisualStyleBackColor = true;
            declineRadio.CheckedChanged += new EventHandler(DeclineRadio_CheckedChanged);
            //
            // acceptRadio
            //
            acceptRadio.AutoSize = true;
            acceptRadio.Location = new Point(40, 58);
            acceptRadio.Margin = new Padding(40, 3, 3, 3);
            acceptRadio.Name = "acceptRadio";
            acceptRadio.Size = new Size(46, 20);
            acceptRadio.TabIndex = 34;
            acceptRadio.Text = "Yes";
            acceptRadio.UseVisualStyleBackColor = true;
            //
            // setUpAccountsLabel
            //
            setUpAccountsLabel.AutoSize = true;
            setUpAccountsErrorProvider.SetIconPadding(setUpAccountsLabel, 12);
            setUpAccountsLabel.Location = new Point(3, 223);
            setUpAccountsLabel.Margin = new Padding(3, 18, 3, 8);
            setUpAccountsLabel.Name = "setUpAccountsLabel";
            setUpAccountsLabel.Size = new Size(199, 16);
            setUpAccountsLabel.TabIndex = 44;
            setUpAccountsLabel.Text = "3. Set up Windows user accounts";
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(40, 247);
            label2.Margin = new Padding(40, 0, 3, 8);
            label2.Name = "label2";
            label2.Size = new Size(464, 32);
            label2.TabIndex = 53;
            label2.Text = "Before you can set time limits, you need to make sure that the correct Windows\r\nuser accounts have been set up by clicking the link below.";
            //
            // reviewUsersLink
            //
            reviewUsersLink.AutoSize = true;
            reviewUsersLink.Location = new Point(40, 287);
            reviewUsersLink.Margin = new Padding(40, 0, 3, 0);
            reviewUsersLink.Name = "reviewUsersLink";
            reviewUsersLink.Size = new Size(245, 16);
            reviewUsersLink.TabIndex = 54;
            reviewUsersLink.TabStop = true;
            reviewUsersLink.Text = "Review the list of Windows user accounts";
            reviewUsersLink.LinkClicked += new LinkLabelLinkClickedEventHandler(ReviewUsersLink_LinkClicked);
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(3, 0);
            label1.Name = "label1";
            label1.Size = new Size(355, 16);
            label1.TabIndex = 55;
            label1.Text = "TimesUpKidz makes it easy to limit your kids' computer time.";
            //
            // changeTimeDateLink
            //
            changeTimeDateLink.AutoSize = true;
            changeTimeDateLink.Location = new Point(40, 189);
            changeTimeDateLink.Margin = new Padding(40, 0, 3, 0);
            changeTimeDateLink.Name = "changeTimeDateLink";
            changeTimeDateLink.Size = new Size(125, 16);
            changeTimeDateLink.TabIndex = 58;
            changeTimeDateLink.TabStop = true;
            changeTimeDateLink.Text = "Change time or date";
            changeTimeDateLink.LinkClicked += new LinkLabelLinkClickedEventHandler(ChangeTimeDateLink_LinkClicked);
            //
            // dateTimeLabel
            //
            dateTimeLabel.AutoSize = true;
            dateTimeLabel.Location = new Point(40, 149);
            dateTimeLabel.Margin = new Padding(40, 0, 3, 8);
            dateTimeLabel.Name = "dateTimeLabel";
            dateTimeLabel.Size = new Size(73, 32);
            dateTimeLabel.TabIndex = 57;
            dateTimeLabel.Text = "(date here)\r\n(time here)";
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(3, 125);
            label4.Margin = new Padding(3, 18, 3, 8);
            label4.Name = "label4";
            label4.Size = new Size(267, 16);
            label4.TabIndex = 56;
            label4.Text = "2. Make sure your computer's clock is correct";
            //
            // updateClockTimer
            //
            updateClockTimer.Enabled = true;
            updateClockTimer.Interval = 1000;
            updateClockTimer.Tick += new EventHandler(UpdateClockTimer_Tick);
            //
            // mainContentPanel
            //
            mainContentPanel.AutoSize = true;
            mainContentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mainContentPanel.Controls.Add(label1);
            mainContentPanel.Controls.Add(termsLink);
            mainContentPanel.Controls.Add(acceptRadio);
            mainContentPanel.Controls.Add(declineRadio);
            mainContentPanel.Controls.Add(label4);
            mainContentPanel.Controls.Add(dateTimeLabel);
            mainContentPanel.Controls.Add(changeTimeDateLink);
            mainContentPanel.Controls.Add(setUpAccountsLabel);
            mainContentPanel.Controls.Add(label2);
            mainContentPanel.Controls.Add(reviewUsersLink);
            mainContentPanel.Controls.Add(continueButton);
            mainContentPanel.FlowDirection = FlowDirection.TopDown;
            mainContentPanel.Location = new Point(9, 45);
            mainContentPanel.Name = "mainContentPanel";
            mainContentPanel.Size = new Size(507, 356);
            mainContentPanel.TabIndex = 59;
            mainContentPanel.WrapContents = false;
            //
            // setUpAccountsErrorProvider
            //
            setUpAccountsErrorProvider.ContainerControl = this;
            //
            // acceptTermsErrorProvider
            //
            acceptTermsErrorProvider.ContainerControl = this;
            //
            // GettingStarted
            //
            AutoScaleDimensions = new SizeF(7F, 16F);
            Controls.Add(mainContentPanel);
            Controls.Add(checkBox3);
            Name = "GettingStarted";
            Size = new Size(536, 420);
            Title = "Welcome to TimesUpKidz";
            Controls.SetChildIndex(checkBox3, 0);
            Controls.SetChildIndex(mainContentPanel, 0);
            mainContentPanel.ResumeLayout(false);
            mainContentPanel.PerformLayout();
            ((ISupportInitialize)(setUpAccountsErrorProvider)).EndInit();
            ((ISupportInitialize)(acceptTermsErrorProvider)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer components;
        private Button continueButton;
        private CheckBox checkBox3;
        private LinkLabel termsLink;
        private RadioButton declineRadio;
        private RadioButton acceptRadio;
        private Label setUpAccountsLabel;
        private LinkLabel reviewUsersLink;
        private Label label2;
        private Label label1;
        private LinkLabel changeTimeDateLink;
        private Label dateTimeLabel;
        private Label label4;
        private Timer updateClockTimer;
        private FlowLayoutPanel mainContentPanel;
        private ErrorProvider setUpAccountsErrorProvider;
        private ErrorProvider acceptTermsErrorProvider;

        /// <summary>
        /// Both flags start false and are only ever set to true.
        /// </summary>
        private bool reviewedUsers;
        private bool clickedContinue;
    }
}

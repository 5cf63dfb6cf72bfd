/*
 * Lets an administrator set one account's usual limits: a daily duration and time-of-day limit, a
 * weekly hour total, and a limit per sitting. Each OnPageEnter call fetches the service state to
 * show the week start day. The limits are loaded only on the first call: a recommended entry is
 * added if the account has none, then the values go into either the weekday/weekend editor or the
 * per-day editor. The mode links carry values between the two editors. OK copies the controls back
 * into the whole collection, commits it through Browser.TryPrivilegedCommit, and on success may
 * raise SetFirstTimeLimits before going back.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator
{
    public class LimitsTypical : PageTemplate
    {
        /// <summary>
        /// Account being edited; OnPageEnter reads its SecurityId, so it must be non-null before
        /// the page is entered.
        /// </summary>
        private Account account;
        /// <summary>
        /// Entire collection from the service, not just this account's entry; it stays null until
        /// the first OnPageEnter, and once set it stops later calls from reloading over the
        /// controls.
        /// </summary>
        private LimitsCollection limits;
        /// <summary>
        /// True when the collection already held this account before OnPageEnter; Ok_Click raises
        /// SetFirstTimeLimits only when it is false.
        /// </summary>
        private bool isEdit;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        private WeekSimple durationSimple;
        private SessionLimitEditor session;
        private System.Windows.Forms.CheckBox durationEnabled;
        private System.Windows.Forms.CheckBox sessionEnabled;
        private System.Windows.Forms.LinkLabel showComplex;
        private System.Windows.Forms.LinkLabel showSimple;
        private WeekComplex durationComplex;
        private Separator separator1;
        private System.Windows.Forms.FlowLayoutPanel mainPanel;
        private System.Windows.Forms.LinkLabel childExperienceInSimple;
        private System.Windows.Forms.LinkLabel childExperienceInComplex;
        private System.Windows.Forms.CheckBox weeklyHoursEnabled;
        private DurationComboBox weeklyHoursCombo;
        private System.Windows.Forms.Label label2;
        private DelimitedLinkLabel changeWeekStartsOnLink;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel simplePanel;
        private System.Windows.Forms.FlowLayoutPanel weeklyLimitPanel;
        private System.Windows.Forms.FlowLayoutPanel weeklyLimitTotalPanel;
        private System.Windows.Forms.FlowLayoutPanel sessionLimitPanel;
        private System.Windows.Forms.FlowLayoutPanel goAwayPanel;
        private System.Windows.Forms.FlowLayoutPanel okCancelButtonPanel;
        private System.Windows.Forms.FlowLayoutPanel complexPanel;
        private System.Windows.Forms.Label guestComplexInstructions;
        private System.Windows.Forms.Label guestSimpleInstructions;

        public LimitsTypical(Account account)
            : base()
        {
            this.account = account;
            this.isEdit = false;
            this.limits = null;
            InitializeComponent();
        }

        public LimitsTypical()
            : this(null)
        {
        }

        /// <summary>
        /// Raised only after a successful commit for an account that had no entry, and only if at
        /// least one of the four enforced flags is set.
        /// </summary>
        public event EventHandler SetFirstTimeLimits;

        protected virtual void OnSetFirstTimeLimits(EventArgs e)
        {
            EventHandler handler = this.SetFirstTimeLimits;
            if (null != handler)
            {
                handler(this, e);
            }
        }

        public override void OnPageEnter(EventArgs e)
        {
            base.OnPageEnter(e);

            ServiceState state;
            using (ServiceConnection connection = new ServiceConnection())
            {
                state = connection.Service.GetState();
            }

            // Sits outside the null guard below, so it picks up the service's current week start
            // day on every entry.
            changeWeekStartsOnLink.Text = String.Format(Properties.Resources.WeeklyLimitStartsEachDayOfWeek, DateTimeFormatInfo.CurrentInfo.GetDayName(state.GlobalOptions.WeekStartsOn));

            if (null == this.limits)
            {
                this.limits = state.LimitsCollection;
                this.isEdit = this.limits.ContainsKey(this.account.SecurityId);
                if (!this.isEdit)
                {
                    // New entries start from the recommended limits, using the guest variant for
                    // guest accounts, with the duration limit switched on.
                    this.limits.Add(this.account, this.account.IsGuest ? Limits.RecommendedForGuest() : Limits.Recommended());
                    this.limits[this.account].DurationLimitIsEnforced = true;
                }

                Limits accountLimits = this.limits[this.account];
                this.weeklyHoursCombo.SetUsage(DurationComboBox.Usage.WeekHourLimit);
                // Set directly because assigning Checked below raises CheckedChanged only when the
                // value changes; the same holds for the session editor and SetDurationEnabled.
                this.weeklyLimitPanel.Enabled = accountLimits.WeekHoursIsEnforced;

                this.Title = String.Format(Properties.Resources.UsualTimeLimitsForName, this.account.FriendlyName);

                this.sessionEnabled.Checked = accountLimits.SessionLimitIsEnforced;
                this.session.Enabled = accountLimits.SessionLimitIsEnforced;
                this.session.SessionLimit = accountLimits.SessionLimit;

                // Duration and time-of-day limits travel together in one object, which both
                // editors take and return, so switching modes moves both.
                DurationTimeOfDayLimits durationTimeOfDayLimits = new DurationTimeOfDayLimits();
                durationTimeOfDayLimits.DurationLimits.FillWith(accountLimits.DurationLimit);
                durationTimeOfDayLimits.WhenLimits.FillWith(accountLimits.WhenLimit);
                this.durationEnabled.Checked = accountLimits.DurationLimitIsEnforced;
                SetDurationEnabled(accountLimits.DurationLimitIsEnforced);

                // The simple editor is chosen only when both limits have the weekday/weekend
                // shape; any other pattern goes to the per-day editor.
                if (accountLimits.WhenLimit.IsWeekdayWeekend() && accountLimits.DurationLimit.IsWeekdayWeekend())
                {
                    this.durationSimple.SetLimits(durationTimeOfDayLimits);
                    SetComplexityMode(false);
                }
                else
                {
                    this.durationComplex.SetLimits(durationTimeOfDayLimits);
                    SetComplexityMode(true);
                }

                this.weeklyHoursEnabled.Checked = accountLimits.WeekHoursIsEnforced;
                // Stored as whole hours, edited in minutes: 20 hours becomes 1200 minutes.
                this.weeklyHoursCombo.SelectedMinutes = accountLimits.WeekHours * 60;

                this.guestComplexInstructions.Visible = account.IsGuest;
                this.guestSimpleInstructions.Visible = account.IsGuest;
                // Fills the [Guest] placeholder set in InitializeComponent; it runs inside the
                // guard, so only once per page.
                this.guestComplexInstructions.Text = this.guestComplexInstructions.Text.Replace("[Guest]", this.account.FriendlyName);
                this.guestSimpleInstructions.Text = this.guestSimpleInstructions.Text.Replace("[Guest]", this.account.FriendlyName);
            }
        }

        private void SetComplexityMode(bool isComplex)
        {
            // Suspending layout makes the hide-and-show swap lay out once.
            this.mainPanel.SuspendLayout();
            this.simplePanel.Visible = !isComplex;
            this.complexPanel.Visible = isComplex;
            this.mainPanel.ResumeLayout();
        }

        private void ShowSimple_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Copies the per-day editor's values into the simple editor before it is shown, so the
            // visible editor holds the current limits.
            DurationTimeOfDayLimits durationTimeOfDayLimits = this.durationComplex.GetLimits();
            this.durationSimple.SetLimits(durationTimeOfDayLimits);
            SetComplexityMode(false);
        }

        private void ShowComplex_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DurationTimeOfDayLimits durationTimeOfDayLimits = this.durationSimple.GetLimits();
            this.durationComplex.SetLimits(durationTimeOfDayLimits);
            SetComplexityMode(true);
        }

        private void SessionEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.session.Enabled = this.sessionEnabled.Checked;
        }

        private void weeklyHoursEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.weeklyLimitPanel.Enabled = this.weeklyHoursEnabled.Checked;
        }

        /// <summary>
        /// Each change raises the panel's EnabledChanged handler, which hides the mode and tour
        /// links and greys out the guest text.
        /// </summary>
        private void SetDurationEnabled(bool isEnabled)
        {
            this.simplePanel.Enabled = isEnabled;
            this.complexPanel.Enabled = isEnabled;
        }

        private void DurationEnabled_CheckedChanged(object sender, EventArgs e)
        {
            SetDurationEnabled(this.durationEnabled.Checked);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            Limits accountLimits = this.limits[this.account];
            accountLimits.DurationLimitIsEnforced = this.durationEnabled.Checked;
            // The time-of-day limit has no checkbox of its own and follows the daily limit
            // checkbox.
            accountLimits.WhenLimitIsEnforced = this.durationEnabled.Checked;

            // Only the visible editor holds the latest edits; the hidden one holds values from the
            // last mode switch.
            DurationTimeOfDayLimits durationTimeOfDayLimits = this.simplePanel.Visible ? this.durationSimple.GetLimits() : this.durationComplex.GetLimits();
            accountLimits.DurationLimit.FillWith(durationTimeOfDayLimits.DurationLimits);
            accountLimits.WhenLimit.FillWith(durationTimeOfDayLimits.WhenLimits);

            accountLimits.SessionLimitIsEnforced = this.sessionEnabled.Checked;
            accountLimits.SessionLimit = this.session.SessionLimit;

            accountLimits.WeekHoursIsEnforced = this.weeklyHoursEnabled.Checked;
            // Integer division drops any part hour: 1230 minutes gives 20.
            accountLimits.WeekHours = this.weeklyHoursCombo.SelectedMinutes / 60;

            bool isCommitted = false;

            using (ServiceConnection connection = new ServiceConnection())
            {
                // Runs inside the using block, so the connection it captures is still open when
                // TryPrivilegedCommit calls it.
                Browser.ActionDelegate setLimitsDelegate = delegate()
                    {
                        connection.Service.SetLimits(this.limits);
                    };
                isCommitted = Browser.TryPrivilegedCommit(setLimitsDelegate);
            }
            // If the commit fails, the page stays open; the in-memory collection already holds the
            // edited values.
            if (isCommitted)
            {
                if (!this.isEdit)
                {
                    // Checks the four flags as just written from the controls.
                    if (accountLimits.DurationLimitIsEnforced || accountLimits.SessionLimitIsEnforced || accountLimits.WhenLimitIsEnforced || accountLimits.WeekHoursIsEnforced)
                    {
                        this.OnSetFirstTimeLimits(EventArgs.Empty);
                    }
                }

                this.Frame.GoBack();
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.Frame.GoBack();
        }

        /// <summary>
        /// Keeps the per-day editor's links and guest text in step with whether the daily limit is
        /// enabled.
        /// </summary>
        private void ComplexPanel_EnabledChanged(object sender, EventArgs e)
        {
            this.showSimple.Visible = this.complexPanel.Enabled;
            this.childExperienceInComplex.Visible = this.complexPanel.Enabled;
            this.guestComplexInstructions.Enabled = this.complexPanel.Enabled;
        }

        /// <summary>
        /// Does the same for the simple editor's panel.
        /// </summary>
        private void SimplePanel_EnabledChanged(object sender, EventArgs e)
        {
            this.showComplex.Visible = this.simplePanel.Enabled;
            this.childExperienceInSimple.Visible = this.simplePanel.Enabled;
            this.guestSimpleInstructions.Enabled = this.simplePanel.Enabled;
        }

        private void ShowChildExperience_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.Frame.Go(new TourChildExperience());
        }

        private void ChangeWeekStartsOn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.Frame.Go(new Options());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: mainPanel flows top-down through the daily checkbox, the
        /// complex panel, the simple panel, the weekly panel, the session panel and the OK/Cancel
        /// row. The complex panel starts hidden, but OnPageEnter picks the visible mode. Both guest
        /// instruction labels carry the [Guest] placeholder that OnPageEnter replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.durationSimple = new WeekSimple();
            this.session = new SessionLimitEditor();
            this.durationEnabled = new System.Windows.Forms.CheckBox();
            this.showComplex = new System.Windows.Forms.LinkLabel();
            this.durationComplex = new WeekComplex();
            this.showSimple = new System.Windows.Forms.LinkLabel();
            this.sessionEnabled = new System.Windows.Forms.CheckBox();
            this.separator1 = new Separator();
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.complexPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.guestComplexInstructions = new System.Windows.Forms.Label();
            this.childExperienceInComplex = new System.Windows.Forms.LinkLabel();
            this.simplePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.guestSimpleInstructions = new System.Windows.Forms.Label();
            this.childExperienceInSimple = new System.Windows.Forms.LinkLabel();
            this.weeklyLimitTotalPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.weeklyHoursEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.weeklyLimitPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.weeklyHoursCombo = new DurationComboBox();
            this.changeWeekStartsOnLink = new DelimitedLinkLabel();
            this.sessionLimitPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.goAwayPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.okCancelButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.mainPanel.SuspendLayout();
            this.complexPanel.SuspendLayout();
            this.simplePanel.SuspendLayout();
            this.weeklyLimitTotalPanel.SuspendLayout();
            this.weeklyLimitPanel.SuspendLayout();
            this.sessionLimitPanel.SuspendLayout();
            this.goAwayPanel.SuspendLayout();
            this.okCancelButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ok
            // 
            this.ok.AutoSize = true;
            this.ok.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ok.Location = new System.Drawing.Point(0, 3);
            this.ok.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.ok.MinimumSize = new System.Drawing.Size(85, 0);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(85, 26);
            this.ok.TabIndex = 1;
            this.ok.Text = "OK";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.Ok_Click);
            // 
            // cancel
            // 
            this.cancel.AutoSize = true;
            this.cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cancel.Location = new System.Drawing.Point(91, 3);
            this.cancel.MinimumSize = new System.Drawing.Size(85, 0);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(85, 26);
            this.cancel.TabIndex = 2;
            this.cancel.Text = "Cancel";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // durationSimple
            // 
            this.durationSimple.AutoSize = true;
            this.durationSimple.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.durationSimple.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.durationSimple.Location = new System.Drawing.Point(36, 42);
            this.durationSimple.Margin = new System.Windows.Forms.Padding(36, 4, 3, 6);
            this.durationSimple.Name = "durationSimple";
            this.durationSimple.Size = new System.Drawing.Size(531, 57);
            this.durationSimple.TabIndex = 3;
            // 
            // session
            // 
            this.session.AutoSize = true;
            this.session.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.session.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.session.Location = new System.Drawing.Point(36, 30);
            this.session.Margin = new System.Windows.Forms.Padding(36, 4, 3, 4);
            this.session.Name = "session";
            this.session.Size = new System.Drawing.Size(486, 32);
            this.session.TabIndex = 4;
            // 
            // durationEnabled
            // 
            this.durationEnabled.AutoSize = true;
            this.durationEnabled.Location = new System.Drawing.Point(6, 3);
            this.durationEnabled.Margin = new System.Windows.Forms.Padding(6, 3, 3, 0);
            this.durationEnabled.Name = "durationEnabled";
            this.durationEnabled.Size = new System.Drawing.Size(111, 20);
            this.durationEnabled.TabIndex = 0;
            this.durationEnabled.Text = "Daily time limit";
            this.durationEnabled.UseVisualStyleBackColor = true;
            this.durationEnabled.CheckedChanged += new System.EventHandler(this.DurationEnabled_CheckedChanged);
            // 
            // showComplex
            // 
            this.showComplex.AutoSize = true;
            this.showComplex.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.showComplex.Location = new System.Drawing.Point(36, 105);
            this.showComplex.Margin = new System.Windows.Forms.Padding(36, 0, 3, 2);
            this.showComplex.Name = "showComplex";
            this.showComplex.Size = new System.Drawing.Size(171, 16);
            this.showComplex.TabIndex = 14;
            this.showComplex.TabStop = true;
            this.showComplex.Text = "Customize each day of week";
            this.showComplex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ShowComplex_LinkClicked);
            // 
            // durationComplex
            // 
            this.durationComplex.AutoSize = true;
            this.durationComplex.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.durationComplex.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.durationComplex.Location = new System.Drawing.Point(36, 42);
            this.durationComplex.Margin = new System.Windows.Forms.Padding(36, 4, 3, 4);
            this.durationComplex.Name = "durationComplex";
            this.durationComplex.Size = new System.Drawing.Size(911, 286);
            this.durationComplex.TabIndex = 15;
            // 
            // showSimple
            // 
            this.showSimple.AutoSize = true;
            this.showSimple.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.showSimple.Location = new System.Drawing.Point(36, 332);
            this.showSimple.Margin = new System.Windows.Forms.Padding(36, 0, 3, 2);
            this.showSimple.Name = "showSimple";
            this.showSimple.Size = new System.Drawing.Size(201, 16);
            this.showSimple.TabIndex = 13;
            this.showSimple.TabStop = true;
            this.showSimple.Text = "Show fewer (but simpler) choices";
            this.showSimple.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ShowSimple_LinkClicked);
            // 
            // sessionEnabled
            // 
            this.sessionEnabled.AutoSize = true;
            this.sessionEnabled.Location = new System.Drawing.Point(3, 3);
            this.sessionEnabled.Name = "sessionEnabled";
            this.sessionEnabled.Size = new System.Drawing.Size(161, 20);
            this.sessionEnabled.TabIndex = 9;
            this.sessionEnabled.Text = "Limit time at one sitting";
            this.sessionEnabled.UseVisualStyleBackColor = true;
            this.sessionEnabled.CheckedChanged += new System.EventHandler(this.SessionEnabled_CheckedChanged);
            // 
            // separator1
            // 
            this.separator1.Label = "";
            this.separator1.LineColor = System.Drawing.SystemColors.ControlDark;
            this.separator1.Location = new System.Drawing.Point(1, 2);
            this.separator1.Margin = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(796, 2);
            this.separator1.TabIndex = 21;
            // 
            // mainPanel
            // 
            this.mainPanel.AutoSize = true;
            this.mainPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.Controls.Add(this.durationEnabled);
            this.mainPanel.Controls.Add(this.complexPanel);
            this.mainPanel.Controls.Add(this.simplePanel);
            this.mainPanel.Controls.Add(this.weeklyLimitTotalPanel);
            this.mainPanel.Controls.Add(this.sessionLimitPanel);
            this.mainPanel.Controls.Add(this.goAwayPanel);
            this.mainPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mainPanel.Location = new System.Drawing.Point(7, 40);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(956, 790);
            this.mainPanel.TabIndex = 25;
            this.mainPanel.WrapContents = false;
            // 
            // complexPanel
            // 
            this.complexPanel.AutoSize = true;
            this.complexPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.complexPanel.Controls.Add(this.guestComplexInstructions);
            this.complexPanel.Controls.Add(this.durationComplex);
            this.complexPanel.Controls.Add(this.showSimple);
            this.complexPanel.Controls.Add(this.childExperienceInComplex);
            this.complexPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.complexPanel.Location = new System.Drawing.Point(3, 26);
            this.complexPanel.Name = "complexPanel";
            this.complexPanel.Size = new System.Drawing.Size(950, 366);
            this.complexPanel.TabIndex = 33;
            this.complexPanel.Visible = false;
            this.complexPanel.WrapContents = false;
            this.complexPanel.EnabledChanged += new System.EventHandler(this.ComplexPanel_EnabledChanged);
            // 
            // guestComplexInstructions
            // 
            this.guestComplexInstructions.AutoSize = true;
            this.guestComplexInstructions.Location = new System.Drawing.Point(36, 4);
            this.guestComplexInstructions.Margin = new System.Windows.Forms.Padding(36, 4, 3, 2);
            this.guestComplexInstructions.MaximumSize = new System.Drawing.Size(600, 0);
            this.guestComplexInstructions.Name = "guestComplexInstructions";
            this.guestComplexInstructions.Size = new System.Drawing.Size(593, 32);
            this.guestComplexInstructions.TabIndex = 28;
            this.guestComplexInstructions.Text = "To prevent your kids from using the [Guest] account, set a limit of 0 minutes per day. When someone visits your home and wants to use the computer, you can add time on that particular day.";
            // 
            // childExperienceInComplex
            // 
            this.childExperienceInComplex.AutoSize = true;
            this.childExperienceInComplex.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.childExperienceInComplex.Location = new System.Drawing.Point(36, 350);
            this.childExperienceInComplex.Margin = new System.Windows.Forms.Padding(36, 0, 3, 0);
            this.childExperienceInComplex.Name = "childExperienceInComplex";
            this.childExperienceInComplex.Size = new System.Drawing.Size(265, 16);
            this.childExperienceInComplex.TabIndex = 27;
            this.childExperienceInComplex.TabStop = true;
            this.childExperienceInComplex.Text = "See and hear what your child will experience";
            this.childExperienceInComplex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ShowChildExperience_LinkClicked);
            // 
            // simplePanel
            // 
            this.simplePanel.AutoSize = true;
            this.simplePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.simplePanel.Controls.Add(this.guestSimpleInstructions);
            this.simplePanel.Controls.Add(this.durationSimple);
            this.simplePanel.Controls.Add(this.showComplex);
            this.simplePanel.Controls.Add(this.childExperienceInSimple);
            this.simplePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.simplePanel.Location = new System.Drawing.Point(3, 398);
            this.simplePanel.Name = "simplePanel";
            this.simplePanel.Size = new System.Drawing.Size(632, 139);
            this.simplePanel.TabIndex = 30;
            this.simplePanel.WrapContents = false;
            this.simplePanel.EnabledChanged += new System.EventHandler(this.SimplePanel_EnabledChanged);
            // 
            // guestSimpleInstructions
            // 
            this.guestSimpleInstructions.AutoSize = true;
            this.guestSimpleInstructions.Location = new System.Drawing.Point(36, 4);
            this.guestSimpleInstructions.Margin = new System.Windows.Forms.Padding(36, 4, 3, 2);
            this.guestSimpleInstructions.MaximumSize = new System.Drawing.Size(600, 0);
            this.guestSimpleInstructions.Name = "guestSimpleInstructions";
            this.guestSimpleInstructions.Size = new System.Drawing.Size(593, 32);
            this.guestSimpleInstructions.TabIndex = 27;
            this.guestSimpleInstructions.Text = "To prevent your kids from using the [Guest] account, set a limit of 0 minutes per day. When someone visits your home and wants to use the computer, you can add time on that particular day.";
            // 
            // childExperienceInSimple
            // 
            this.childExperienceInSimple.AutoSize = true;
            this.childExperienceInSimple.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.childExperienceInSimple.Location = new System.Drawing.Point(36, 123);
            this.childExperienceInSimple.Margin = new System.Windows.Forms.Padding(36, 0, 3, 0);
            this.childExperienceInSimple.Name = "childExperienceInSimple";
            this.childExperienceInSimple.Size = new System.Drawing.Size(265, 16);
            this.childExperienceInSimple.TabIndex = 26;
            this.childExperienceInSimple.TabStop = true;
            this.childExperienceInSimple.Text = "See and hear what your child will experience";
            this.childExperienceInSimple.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ShowChildExperience_LinkClicked);
            // 
            // weeklyLimitTotalPanel
            // 
            this.weeklyLimitTotalPanel.AutoSize = true;
            this.weeklyLimitTotalPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.weeklyLimitTotalPanel.Controls.Add(this.weeklyHoursEnabled);
            this.weeklyLimitTotalPanel.Controls.Add(this.label1);
            this.weeklyLimitTotalPanel.Controls.Add(this.weeklyLimitPanel);
            this.weeklyLimitTotalPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.weeklyLimitTotalPanel.Location = new System.Drawing.Point(3, 552);
            this.weeklyLimitTotalPanel.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
            this.weeklyLimitTotalPanel.Name = "weeklyLimitTotalPanel";
            this.weeklyLimitTotalPanel.Size = new System.Drawing.Size(638, 106);
            this.weeklyLimitTotalPanel.TabIndex = 31;
            this.weeklyLimitTotalPanel.WrapContents = false;
            // 
            // weeklyHoursEnabled
            // 
            this.weeklyHoursEnabled.AutoSize = true;
            this.weeklyHoursEnabled.Location = new System.Drawing.Point(3, 3);
            this.weeklyHoursEnabled.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
            this.weeklyHoursEnabled.Name = "weeklyHoursEnabled";
            this.weeklyHoursEnabled.Size = new System.Drawing.Size(125, 20);
            this.weeklyHoursEnabled.TabIndex = 22;
            this.weeklyHoursEnabled.Text = "Weekly time limit";
            this.weeklyHoursEnabled.UseVisualStyleBackColor = true;
            this.weeklyHoursEnabled.CheckedChanged += new System.EventHandler(this.weeklyHoursEnabled_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 35);
            this.label1.Margin = new System.Windows.Forms.Padding(36, 0, 3, 3);
            this.label1.MaximumSize = new System.Drawing.Size(600, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(599, 32);
            this.label1.TabIndex = 34;
            this.label1.Text = "A weekly limit gives your child more freedom to choose when to use his/her time than a daily limit. But you can use both, e.g., 20 hours per week but no more than 5 hours on any particular day.";
            // 
            // weeklyLimitPanel
            // 
            this.weeklyLimitPanel.AutoSize = true;
            this.weeklyLimitPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.weeklyLimitPanel.Controls.Add(this.label2);
            this.weeklyLimitPanel.Controls.Add(this.weeklyHoursCombo);
            this.weeklyLimitPanel.Controls.Add(this.changeWeekStartsOnLink);
            this.weeklyLimitPanel.Location = new System.Drawing.Point(36, 73);
            this.weeklyLimitPanel.Margin = new System.Windows.Forms.Padding(36, 3, 3, 3);
            this.weeklyLimitPanel.Name = "weeklyLimitPanel";
            this.weeklyLimitPanel.Size = new System.Drawing.Size(343, 30);
            this.weeklyLimitPanel.TabIndex = 35;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 6);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 16);
            this.label2.TabIndex = 30;
            this.label2.Text = "Weekly limit";
            // 
            // weeklyHoursCombo
            // 
            this.weeklyHoursCombo.DisplayMember = "DisplayText";
            this.weeklyHoursCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.weeklyHoursCombo.FormattingEnabled = true;
            this.weeklyHoursCombo.Location = new System.Drawing.Point(83, 3);
            this.weeklyHoursCombo.MaxDropDownItems = 18;
            this.weeklyHoursCombo.Name = "weeklyHoursCombo";
            this.weeklyHoursCombo.Size = new System.Drawing.Size(108, 24);
            this.weeklyHoursCombo.TabIndex = 23;
            this.weeklyHoursCombo.ValueMember = "Minutes";
            // 
            // changeWeekStartsOnLink
            // 
            this.changeWeekStartsOnLink.AutoSize = true;
            this.changeWeekStartsOnLink.LinkArea = new System.Windows.Forms.LinkArea(14, 9);
            this.changeWeekStartsOnLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.changeWeekStartsOnLink.Location = new System.Drawing.Point(197, 6);
            this.changeWeekStartsOnLink.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.changeWeekStartsOnLink.Name = "changeWeekStartsOnLink";
            this.changeWeekStartsOnLink.Size = new System.Drawing.Size(143, 21);
            this.changeWeekStartsOnLink.TabIndex = 32;
            this.changeWeekStartsOnLink.TabStop = true;
            this.changeWeekStartsOnLink.Text = "starts each DayOfWeek";
            this.changeWeekStartsOnLink.UseCompatibleTextRendering = true;
            this.changeWeekStartsOnLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ChangeWeekStartsOn_LinkClicked);
            // 
            // sessionLimitPanel
            // 
            this.sessionLimitPanel.AutoSize = true;
            this.sessionLimitPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.sessionLimitPanel.Controls.Add(this.sessionEnabled);
            this.sessionLimitPanel.Controls.Add(this.session);
            this.sessionLimitPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.sessionLimitPanel.Location = new System.Drawing.Point(3, 673);
            this.sessionLimitPanel.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
            this.sessionLimitPanel.Name = "sessionLimitPanel";
            this.sessionLimitPanel.Size = new System.Drawing.Size(525, 66);
            this.sessionLimitPanel.TabIndex = 22;
            this.sessionLimitPanel.WrapContents = false;
            // 
            // goAwayPanel
            // 
            this.goAwayPanel.AutoSize = true;
            this.goAwayPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.goAwayPanel.Controls.Add(this.separator1);
            this.goAwayPanel.Controls.Add(this.okCancelButtonPanel);
            this.goAwayPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.goAwayPanel.Location = new System.Drawing.Point(3, 745);
            this.goAwayPanel.Name = "goAwayPanel";
            this.goAwayPanel.Size = new System.Drawing.Size(798, 42);
            this.goAwayPanel.TabIndex = 32;
            this.goAwayPanel.WrapContents = false;
            // 
            // okCancelButtonPanel
            // 
            this.okCancelButtonPanel.AutoSize = true;
            this.okCancelButtonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.okCancelButtonPanel.Controls.Add(this.ok);
            this.okCancelButtonPanel.Controls.Add(this.cancel);
            this.okCancelButtonPanel.Location = new System.Drawing.Point(0, 7);
            this.okCancelButtonPanel.Margin = new System.Windows.Forms.Padding(0, 2, 3, 3);
            this.okCancelButtonPanel.Name = "okCancelButtonPanel";
            this.okCancelButtonPanel.Size = new System.Drawing.Size(179, 32);
            this.okCancelButtonPanel.TabIndex = 22;
            // 
            // LimitsTypical
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.Controls.Add(this.mainPanel);
            this.Name = "LimitsTypical";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(653, 461);
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.complexPanel.ResumeLayout(false);
            this.complexPanel.PerformLayout();
            this.simplePanel.ResumeLayout(false);
            this.simplePanel.PerformLayout();
            this.weeklyLimitTotalPanel.ResumeLayout(false);
            this.weeklyLimitTotalPanel.PerformLayout();
            this.weeklyLimitPanel.ResumeLayout(false);
            this.weeklyLimitPanel.PerformLayout();
            this.sessionLimitPanel.ResumeLayout(false);
            this.sessionLimitPanel.PerformLayout();
            this.goAwayPanel.ResumeLayout(false);
            this.goAwayPanel.PerformLayout();
            this.okCancelButtonPanel.ResumeLayout(false);
            this.okCancelButtonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

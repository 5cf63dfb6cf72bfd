/*
 * A hidden, minimized form that hosts the status monitor's parts, which are set through properties
 * before the form loads. On load it checks that all six parts are set and tries to take the
 * single-instance handle. If another instance holds that handle, it closes the application.
 * Otherwise it subscribes to the session watcher and starts the countdown. Each session start
 * builds a new report and restarts the countdown, each session stop halts it, and disposing the
 * form disposes the parts it owns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;
using System.Security.Principal;
using System.Resources;
using Cyvavo.TimeLimits.StatusMonitor.Properties;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    public class NotifierHost<TSessionWatcher, TCommunicator, TApplicationCloser, TSingleInstanceHandle, TTutorial> : System.Windows.Forms.Form
        where TSessionWatcher : ISessionWatcher
        where TCommunicator : ICommunicator
        where TApplicationCloser : IApplicationCloser
        where TSingleInstanceHandle : ISingleInstanceHandle
        where TTutorial : ITutorial
    {
        private IContainer components;
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(199, 37);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "NotifierHost";
            this.ShowInTaskbar = false;
            this.Text = "TimesUpKidz Reminders";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);
        }

        public NotifierHost()
            : base()
        {
            InitializeComponent();
        }

        public TSessionWatcher SessionWatcher { get; set; }
        public TCommunicator Communicator { get; set; }
        public TApplicationCloser ApplicationCloser { get; set; }
        public TSingleInstanceHandle SingleInstanceHandle { get; set; }
        public DefaultConstructor<QuickReportData> ReportBuilder { get; set; }
        public TTutorial Tutorial { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The checks are made here and not in the constructor because the parts are assigned
            // after construction; a missing one throws when the form loads.
            if (SessionWatcher == null) { throw new InvalidOperationException("SessionWatcher is required."); }
            if (ReportBuilder == null) { throw new InvalidOperationException("ReportBuilder is required."); }
            if (Communicator == null) { throw new InvalidOperationException("Communicator is required."); }
            if (ApplicationCloser == null) { throw new InvalidOperationException("ApplicationCloser is required."); }
            if (SingleInstanceHandle == null) { throw new InvalidOperationException("SingleInstanceHandle is required."); }
            if (Tutorial == null) { throw new InvalidOperationException("Tutorial is required."); }

            // When the handle can't be taken, the application is closed before any watcher events
            // are subscribed, so this instance starts no countdown.
            if (!SingleInstanceHandle.TryAcquire())
            {
                Log.Warning("StatusMonitor.NofifierHost.OnLoad {0} : Could not acquire handle", Environment.UserName);
                ApplicationCloser.Close();
                return;
            }

            SessionWatcher.Start += Watcher_Start;
            SessionWatcher.Stop += Watcher_Stop;

            StartCommunicatingStatus();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Hides the form after it is first shown; with ShowInTaskbar off and the window
            // minimized, it stays out of view while its message loop keeps running.
            this.Visible = false;
        }

        void Watcher_Stop(object sender, EventArgs e)
        {
            Communicator.StopCountdown();
        }

        void Watcher_Start(object sender, EventArgs e)
        {
            StartCommunicatingStatus();
        }

        private void StartCommunicatingStatus()
        {
            QuickReportData report = ReportBuilder();

            // A LeftRightNow of TimeSpan.MaxValue is handled like expiry: nothing is counted down
            // and the application closes. Otherwise the tutorial and the countdown both get the
            // same figure.
            if (report.IsProductExpired || report.LeftRightNow == TimeSpan.MaxValue)
            {
                Log.Information("StatusMonitor.NofifierHost.StartCommunicatingStatus {0} : Closing application\r\nExpired: {1}\r\nTime left: {2}", Environment.UserName, report.IsProductExpired, report.LeftRightNow);
                ApplicationCloser.Close();
            }
            else
            {
                Tutorial.ShowOrHideAsNecessary(report.LeftRightNow);
                Communicator.StartCountdown(report.LeftRightNow);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
                // The application closer and the report builder are not disposed here.
                if (Communicator != null) { Communicator.Dispose(); }
                if (SessionWatcher != null) { SessionWatcher.Dispose(); }
                if (SingleInstanceHandle != null) { SingleInstanceHandle.Dispose(); }
                if (Tutorial != null) { Tutorial.Dispose(); }
            }

            base.Dispose(disposing);
        }
    }
}

/*
 * Shows a small dialog with a progress bar while a background worker waits for the service to
 * become available, for up to the checker's recommended post-reboot wait. OnLoad sizes the bar to
 * that wait in seconds, starts a stopwatch and launches the worker, and a two-second timer moves
 * the bar to the elapsed time. When the worker ends, any error is kept in ConnectError and the
 * form hides itself for the caller to inspect.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;

namespace Cyvavo.TimeLimits.Administrator
{
    public partial class ConnectionProgress : Form
    {
        public ConnectionProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null after a successful wait; otherwise holds the exception the worker raised.
        /// </summary>
        public Exception ConnectError
        {
            get;
            private set;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FontMapper.Current.MapFonts(this, DesignMode);
            ServiceAvailabilityChecker checker = new ServiceAvailabilityChecker();
            progress.Minimum = 0;
            // Rounds up so a fractional wait still fits, e.g. 90.5 s gives a maximum of 91.
            progress.Maximum = (int)Math.Ceiling(checker.RecommendedWaitAfterReboot.TotalSeconds);
            progress.Step = 1;
            progress.Value = 0;
            waiting = Stopwatch.StartNew();
            worker.RunWorkerAsync();
        }

        private void ProgressUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Truncated seconds are clamped to the bar's range because ProgressBar rejects
            // out-of-range values; with no stopwatch yet the bar shows 0.
            int secondsWaited = waiting == null ? 0 : (int)waiting.Elapsed.TotalSeconds;
            if (secondsWaited > progress.Maximum)
            {
                progress.Value = progress.Maximum;
            }
            else if (secondsWaited < progress.Minimum)
            {
                progress.Value = progress.Minimum;
            }
            else
            {
                progress.Value = secondsWaited;
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            progressUpdateTimer.Start();
            ServiceAvailabilityChecker checker = new ServiceAvailabilityChecker();
            checker.IsServiceAvailable(checker.RecommendedWaitAfterReboot);
            progressUpdateTimer.Stop();
            if (checker.Error != null)
            {
                // Rethrowing lets BackgroundWorker pass the error to RunWorkerCompleted as
                // e.Error.
                throw checker.Error;
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Fills the bar whether the wait ended early, late or with an error.
            progress.Value = progress.Maximum;
            ConnectError = e.Error;
            Hide();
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
            statusLabel = new Label();
            worker = new BackgroundWorker();
            progressUpdateTimer = new Timer(components);
            progress = new ProgressBar();
            contentPanel = new FlowLayoutPanel();
            contentPanel.SuspendLayout();
            SuspendLayout();
            //
            // statusLabel
            //
            statusLabel.AutoSize = true;
            statusLabel.Location = new Point(3, 0);
            statusLabel.Margin = new Padding(3, 0, 3, 3);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(232, 16);
            statusLabel.TabIndex = 0;
            statusLabel.Text = "Please wait while TimesUpKidz starts...";
            //
            // worker
            //
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            //
            // progressUpdateTimer
            //
            progressUpdateTimer.Enabled = true;
            progressUpdateTimer.Interval = 2000;
            progressUpdateTimer.Tick += new EventHandler(ProgressUpdateTimer_Tick);
            //
            // progress
            //
            progress.Location = new Point(3, 22);
            progress.Name = "progress";
            progress.Size = new Size(298, 19);
            progress.TabIndex = 1;
            //
            // contentPanel
            //
            contentPanel.AutoSize = true;
            contentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            contentPanel.Controls.Add(statusLabel);
            contentPanel.Controls.Add(progress);
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.FlowDirection = FlowDirection.TopDown;
            contentPanel.Location = new Point(7, 7);
            contentPanel.Name = "contentPanel";
            contentPanel.Size = new Size(406, 65);
            contentPanel.TabIndex = 5;
            contentPanel.WrapContents = false;
            //
            // ConnectionProgress
            //
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(420, 79);
            ControlBox = false;
            Controls.Add(contentPanel);
            Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            Name = "ConnectionProgress";
            Padding = new Padding(7);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "TimesUpKidz";
            contentPanel.ResumeLayout(false);
            contentPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private Stopwatch waiting;
        private IContainer components;
        private Label statusLabel;
        private BackgroundWorker worker;
        private Timer progressUpdateTimer;
        private ProgressBar progress;
        private FlowLayoutPanel contentPanel;
    }
}

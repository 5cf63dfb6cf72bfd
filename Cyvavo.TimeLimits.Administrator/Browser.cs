/*
 * Main window that hosts a navigation frame and picks the first page shown. When the frame loads,
 * it runs startup checks in a fixed order: administrator identity, safe-mode boot, domain
 * membership, then service reachability. The application exits at the first check that fails. The
 * constructor must run before that load, because it fills the static CurrentIdentity that the
 * first check reads. Static members give other pages one shared accounts cache, the current
 * identity, a commit wrapper that turns access-denied failures into a message, and a link-opening
 * helper.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Management;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Navigator;
using Cyvavo.TimeLimits.Administrator.Properties;

namespace Cyvavo.TimeLimits.Administrator
{
    public class Browser : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hosts the pages; Frame_Load chooses which page it goes to first.
        /// </summary>
        private Cyvavo.TimeLimits.Navigator.Frame frame;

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
            this.frame = new Cyvavo.TimeLimits.Navigator.Frame();
            this.SuspendLayout();
            // 
            // frame
            // 
            this.frame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frame.Location = new System.Drawing.Point(0, 0);
            this.frame.Name = "frame";
            this.frame.Size = new System.Drawing.Size(984, 664);
            this.frame.TabIndex = 0;
            this.frame.Load += new System.EventHandler(this.Frame_Load);
            // 
            // Browser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 664);
            this.Controls.Add(this.frame);
            this.MinimumSize = new System.Drawing.Size(1000, 560);
            this.Name = "Browser";
            this.Text = "TimesUpKidz";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// One cache for the whole process, built at type initialization and shared by every
        /// Browser instance through AccountManager.
        /// </summary>
        private static AccountsCache accountsCache = new AccountsCache(new AccountManager());

        public Browser()
        {
            InitializeComponent();
            this.Icon = Cyvavo.TimeLimits.ClientCommon.Properties.Resources.AlarmClock;
            // Static, so a later Browser instance would replace the identity for all callers.
            CurrentIdentity = new Mirror().CurrentIdentity();
        }

        public delegate void ActionDelegate();

        public static IAccountsCache AccountManager { get { return accountsCache; } }
        public static Account CurrentIdentity { get; private set;  }

        /// <summary>
        /// Returns: false if an UnauthorizedAccessException is thrown
        /// </summary>
        public static bool TryPrivilegedCommit(ActionDelegate action)
        {
            // Only UnauthorizedAccessException is caught, so other exceptions from the action
            // propagate, and the sound plays only when the action returned without throwing.
            try
            {
                action();
                Sound.PlaySyncBackground(Resources.TwoTone15B);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                ShowAccessDeniedMessageBox();
                return false;
            }
        }

        public static void ShowAccessDeniedMessageBox()
        {
            MessageBox.Show(Resources.MustBeAdministratorToUseProgram, @"TimesUpKidz", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private bool IsComputerInDomain()
        {
            try
            {
                // Queries WMI for this machine's Win32_ComputerSystem instance by name and reads
                // its PartOfDomain flag. Any failure is logged and reported as not in a domain, so
                // startup continues.
                using (ManagementObject computerSystem = new ManagementObject(@"Win32_ComputerSystem.Name='" + SystemInformation.ComputerName + "'"))
                {
                    return (bool)computerSystem["PartOfDomain"];
                }
            }
            catch (Exception ex)
            {
                Log.Warning(@"Administrator.Browser.Main : Exception while checking if computer is in a domain.{0}{1}", Environment.NewLine, ex.ToString());
                return false;
            }
        }

        private void Frame_Load(object sender, EventArgs e)
        {
            if (!CurrentIdentity.IsAdministrator)
            {
                ShowAccessDeniedMessageBox();
                Application.Exit();
                return;
            }

            if (SystemInformation.BootMode == BootMode.FailSafe)
            {
                MessageBox.Show(Resources.CanNotUseInSafeMode, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Application.Exit();
                return;
            }
            
            if (IsComputerInDomain())
            {
                MessageBox.Show(Resources.CanNotUseIfInDomain, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Application.Exit();
                return;
            }

            // Stays null when the service answers at once; only the progress dialog can set it.
            Exception error = null;
            ServiceAvailabilityChecker checker = new ServiceAvailabilityChecker();
            if (!checker.IsServiceAvailableNow())
            {
                using (ConnectionProgress progress = new ConnectionProgress())
                {
                    // Modal: blocks until the dialog closes, and ConnectError is read before the
                    // using block disposes it.
                    progress.ShowDialog();
                    error = progress.ConnectError;
                }
            }

            // A connection error takes precedence; otherwise the getting-started page shows until
            // EULA acceptance is recorded, then Home.
            if (error != null)
            {
                frame.Go(new ServiceUnavailableError());
            }
            else if (!GettingStarted.IsEulaAcceptedAndRecorded())
            {
                frame.Go(new GettingStarted());
            }
            else
            {
                frame.Go(new Home());
            }
        }

        public static void OpenBrowserToUrl(string url)
        {
            try
            {
                // The shell opens the URL with its registered handler. A Win32Exception triggers a
                // retry with an explicit browser executable, and if that fails too, the user is
                // shown the URL. Other exception types from this first attempt propagate.
                System.Diagnostics.Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(@"iexplore.exe", url);
                }
                catch
                {
                    MessageBox.Show(String.Format(Resources.GoHereWithYourWebBrowser, url), @"TimesUpKidz", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}

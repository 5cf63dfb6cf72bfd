using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// A wizard page that allows the user to view the license status of the product, install new license keys, 
	/// send an error report and feedback, and view the product EULA.
	/// </summary>
	public partial class LicenseViewer : PageTemplate
	{
		/// <summary>
		/// Creates a new license viewer.
		/// </summary>
		public LicenseViewer()
		{
			InitializeComponent();
#if AUTHORITY_VISIBLE
			InitializeVerboseErrorLoggingLinks();
#endif
		}

		/// <summary>
		/// Determines whether to show verbose error logging links.
		/// </summary>
		private void InitializeVerboseErrorLoggingLinks()
		{
			ShowOnlyOneErrorLevelLink();
		}

		/// <summary>
		/// Shows the appropriate error level link and hide the other error level link.
		/// </summary>
		private void ShowOnlyOneErrorLevelLink()
		{
			bool allHaveVerboseDiagnostics = true;
			foreach (ConfigurationXmlDocument document in GetEventTypeFilters().Values)
			{
				allHaveVerboseDiagnostics &= document.IsVerbose();
			}

			turnOffVerboseLogging.Visible = allHaveVerboseDiagnostics;
			turnOnVerboseLogging.Visible = !allHaveVerboseDiagnostics;
		}

		/// <summary>
		/// Gets the event type filter configuration documents and their paths.
		/// </summary>
		private Dictionary<string, ConfigurationXmlDocument> GetEventTypeFilters()
		{
			Dictionary<string, ConfigurationXmlDocument> configFilePaths = new Dictionary<string, ConfigurationXmlDocument>();
			List<string> traceListenerConfigurationFilePaths =
				new List<string>(Directory.GetFileSystemEntries(Application.StartupPath, "*.config"));
			foreach (string configurationFilePath in traceListenerConfigurationFilePaths)
			{
				ConfigurationXmlDocument xmlDocument = new ConfigurationXmlDocument();
				xmlDocument.Load(configurationFilePath);
				if (xmlDocument.HasEventTypeFilter())
				{
					configFilePaths.Add(configurationFilePath, xmlDocument);
				}

			}

			return configFilePaths;
		}

		/// <summary>
		/// Shows the licence in force, or the trial's end while there is none.
		/// </summary>
		public override void OnPageEnter(EventArgs e)
		{
			base.OnPageEnter(e);
			Common.ServiceState state;
			using (ClientCommon.ServiceConnection connection = new ClientCommon.ServiceConnection())
			{
				state = connection.Service.GetState();
			}
			versionLabel.Text = "Version " + Application.ProductVersion;
			Common.ProductLicense license = state.ProductLicense;
			DateTime? expires = license == null ? (DateTime?)null : license.ExpiresOn.StartLocal.ToUniversalTime();
			DateTime expiresOn = new Common.Calculator().ProductExpiresOn(expires, state.FirstUseOn, DateTime.UtcNow);
			expireLabel.Text = expiresOn == DateTime.MaxValue ? "Never" : expiresOn.ToLocalTime().ToShortDateString();
			registeredToLabel.Text = license == null ? "Trial (no product key)" : license.LicensedTo;
			// The service keeps the key, not its serial, in the state it hands out.
			serialLabel.Text = "-";
		}

		private void doneButton_Click(object sender, EventArgs e)
		{
			Frame.GoBack();
		}

		private void enterNewProductKeyButton_Click(object sender, EventArgs e)
		{
			Frame.Go(new LicenseInstaller());
		}

		private void termsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Frame.Go(new HtmlViewer(Properties.Resources.Terms));
		}

		private void sendErrorReportLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(Path.Combine(Application.StartupPath, "Diagnostics.exe"));
		}

		private void enterProductKeyLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Frame.Go(new LicenseInstaller());
		}

		private void whenLimitsChangedLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Frame.Go(new TimeLimitChangeHistory());
		}

        /// <summary>
        /// Handles a Click event on the turnOnVerboseLogging control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="LinkLabelLinkClickedEventArgs"/> that contains the event data. </param>
        private void turnOnVerboseLogging_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetVerboseErrorLogging(true);
        }

        /// <summary>
        /// Handles a Click event on the turnOffVerboseLogging control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="LinkLabelLinkClickedEventArgs"/> that contains the event data. </param>
        private void turnOffVerboseLogging_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetVerboseErrorLogging(false);
        }

        /// <summary>
        /// Sets whether error logging is verbose, i.e., generates extra diagnostic output in the error log files, 
        /// and updates the page UI.
        /// </summary>
        /// <param name="isVerbose">True if we should use verbose error logging, false otherwise. </param>
        private void SetVerboseErrorLogging(bool isVerbose)
        {
            Dictionary<string, ConfigurationXmlDocument> eventTypeFilters = GetEventTypeFilters();

            // Update the configuration to the requested error logging verbosity.
            foreach (KeyValuePair<string, ConfigurationXmlDocument> eventTypeFilter in eventTypeFilters)
            {
                eventTypeFilter.Value.SetVerbosity(isVerbose);
                eventTypeFilter.Value.Save(eventTypeFilter.Key);
            }

            // Tell the user we need to restart.
            MessageBox.Show(Properties.Resources.RestartComputer,
                "TimesUpKidz", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            ShowOnlyOneErrorLevelLink();
        }
	}
}

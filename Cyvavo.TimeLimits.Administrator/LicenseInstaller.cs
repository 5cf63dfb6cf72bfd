/*
 * Page where a licence's name and product key are typed; Install sends them to the service as a
 * ProductKey inside a privileged commit, and Cancel goes back. The page leaves only when the
 * service reports the key installed; a refused key shows a warning and keeps the page open.
 */
using System;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator
{
    /// <summary>
    /// Enter the name and product key of a purchased licence; the service checks and installs it.
    /// </summary>
    public class LicenseInstaller : PageTemplate
    {
        private readonly TextBox nameBox = new TextBox { Width = 300, Name = "nameBox" };
        private readonly TextBox keyBox = new TextBox { Width = 300, Name = "keyBox" };

        public LicenseInstaller()
        {
            Title = "Enter a product key";
            Padding = new Padding(7);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.Add(new Label { AutoSize = true, Text = "Licensed to (exactly as in your purchase email):" });
            panel.Controls.Add(nameBox);
            panel.Controls.Add(new Label { AutoSize = true, Text = "Product key:" });
            panel.Controls.Add(keyBox);
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0, 12, 0, 0) };
            Button installButton = new Button { Text = "Install", AutoSize = true, Name = "installButton" };
            installButton.Click += InstallButton_Click;
            Button cancelButton = new Button { Text = "Cancel", AutoSize = true };
            cancelButton.Click += delegate { Frame.GoBack(); };
            buttons.Controls.Add(installButton);
            buttons.Controls.Add(cancelButton);
            panel.Controls.Add(buttons);
            Controls.Add(panel);
            // Brought to the front so that, docked to Fill, it takes the space below the title
            // label that PageTemplate docks at the top.
            panel.BringToFront();
        }

        public string LicensedTo { get { return nameBox.Text; } set { nameBox.Text = value; } }

        public string Key { get { return keyBox.Text; } set { keyBox.Text = value; } }

        /// <summary>
        /// A key the service refuses leaves the page open with a message; the trial goes on.
        /// </summary>
        public void InstallButton_Click(object sender, EventArgs e)
        {
            bool installed = false;
            bool committed;
            using (ServiceConnection connection = new ServiceConnection())
            {
                ProductKey key = new ProductKey(LicensedTo, Key);
                // installed is set by the delegate through the closure, so it stays false unless
                // the commit runs the service call.
                committed = Browser.TryPrivilegedCommit(delegate { installed = connection.Service.InstallLicense(key); });
            }
            // A commit that did not go through leaves the page as it is, with no message of its
            // own.
            if (!committed)
                return;
            if (installed)
                Frame.GoBack();
            else
                MessageBox.Show("The product key was not accepted. Check the name and the key, exactly as in your purchase email.", "TimesUpKidz", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}

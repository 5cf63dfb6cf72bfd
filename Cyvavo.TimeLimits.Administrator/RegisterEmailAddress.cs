/*
 * Page asking for the parent's email address. Continue checks the trimmed text against a simple
 * pattern, then reads the options the service holds for the current identity, or starts new ones,
 * sets the address and saves them in a privileged commit. Only when that commit succeeds does it
 * go on to the home page.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;

namespace Cyvavo.TimeLimits.Administrator
{
    /// <summary>
    /// First-run page after the terms: the parent's email address, stored in the parent's options.
    /// </summary>
    public class RegisterEmailAddress : PageTemplate
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

        private readonly TextBox emailBox = new TextBox { Width = 300, Name = "emailBox" };
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public RegisterEmailAddress()
        {
            Title = "Your email address";
            Padding = new Padding(7);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.Add(new Label { AutoSize = true, MaximumSize = new System.Drawing.Size(600, 0), Text = "Enter the email address at which you would like to hear about TimesUpKidz." });
            panel.Controls.Add(emailBox);
            Button continueButton = new Button { Text = "Continue", AutoSize = true, Name = "continueButton", Margin = new Padding(3, 12, 3, 3) };
            continueButton.Click += ContinueButton_Click;
            panel.Controls.Add(continueButton);
            Controls.Add(panel);
            panel.BringToFront();
        }

        public string Email
        {
            get { return emailBox.Text; }
            set { emailBox.Text = value; }
        }

        public static bool IsValidEmail(string email)
        {
            // Surrounding whitespace is ignored here, as it is trimmed off the address that is
            // stored.
            return EmailPattern.IsMatch(email.Trim());
        }

        /// <summary>
        /// A malformed address is refused; a good one is stored with the parent's other options,
        /// then the home page opens.
        /// </summary>
        public void ContinueButton_Click(object sender, EventArgs e)
        {
            if (!IsValidEmail(Email))
            {
                errorProvider.SetError(emailBox, "This is not an email address.");
                return;
            }
            // Clears the mark left by an earlier refused address.
            errorProvider.SetError(emailBox, null);

            bool ok;
            using (IServiceConnection connection = new ServiceConnection())
            {
                Common.ParentOptions options;
                // Existing options are kept whole, so only their Email changes when they are sent
                // back.
                if (!connection.Service.GetState().ParentOptionsCollection.TryGetValue(Browser.CurrentIdentity.SecurityId, out options))
                {
                    options = new Common.ParentOptions();
                }
                options.Email = Email.Trim();
                ok = Browser.TryPrivilegedCommit(delegate
                {
                    connection.Service.SetParentOptions(options);
                });
            }
            // When the commit fails the page stays, with the address still typed in.
            if (ok)
            {
                Frame.Go(new Home());
            }
        }
    }
}

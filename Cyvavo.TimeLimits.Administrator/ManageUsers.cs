/*
 * Page listing the computer's accounts with an explanation and a Done button that goes back. The
 * list is refilled each time the page is entered, by asking Browser.AccountManager for the
 * accounts at that moment rather than scheduling a query.
 */
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Administrator
{
    /// <summary>
    /// The computer's accounts, parents and children apart.
    /// </summary>
    public class ManageUsers : PageTemplate
    {
        private readonly ManageUsersList list = new ManageUsersList { Width = 500, Height = 300, Name = "list" };

        public ManageUsers()
        {
            Title = "User accounts on this computer";
            Padding = new Padding(7);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.Add(new Label
            {
                AutoSize = true,
                MaximumSize = new System.Drawing.Size(600, 0),
                Text = "Time limits apply to children's accounts. Each child should sign in with a limited account of their own, "
                    + "and only parents should have administrator accounts. Accounts are added and changed in the computer's user account settings.",
            });
            panel.Controls.Add(list);
            Button doneButton = new Button { Text = "Done", AutoSize = true };
            doneButton.Click += delegate { Frame.GoBack(); };
            panel.Controls.Add(doneButton);
            Controls.Add(panel);
            panel.BringToFront();
        }

        public override void OnPageEnter(System.EventArgs e)
        {
            base.OnPageEnter(e);
            // Asked on every entry, so accounts added or changed since the last visit show when
            // the page is opened again.
            list.Update(Browser.AccountManager.QueryAccountsNow());
        }
    }
}

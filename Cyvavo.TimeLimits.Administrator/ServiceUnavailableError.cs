/*
 * Page shown when the service cannot be reached, saying why and how to start it again. Its only
 * button closes the whole form holding the page instead of going back through the frame.
 */
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Administrator
{
    /// <summary>
    /// Shown when the TimesUpKidz service does not answer.
    /// </summary>
    public class ServiceUnavailableError : PageTemplate
    {
        public ServiceUnavailableError()
        {
            Title = "The TimesUpKidz service is not available";
            Padding = new Padding(7);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.Add(new Label
            {
                AutoSize = true,
                MaximumSize = new System.Drawing.Size(600, 0),
                Text = "TimesUpKidz could not reach its service, which records computer use and enforces the time limits. "
                    + "The service may still be starting, or it may have been stopped.\r\n\r\n"
                    + "Restart the computer, or start the TimesUpKidz service, then open TimesUpKidz again.",
            });
            Button closeButton = new Button { Text = "Close", AutoSize = true, Margin = new Padding(3, 12, 3, 3) };
            // ParentForm is the form this page sits in; closing it ends this window rather than
            // returning to an earlier page.
            closeButton.Click += delegate { ParentForm.Close(); };
            panel.Controls.Add(closeButton);
            Controls.Add(panel);
            panel.BringToFront();
        }
    }
}

/*
 * Fixed page describing, in one wrapped label, what a child with limits sees: the clock beside the
 * taskbar, the warnings as time runs down, and the screen when time is up. Done goes back to the
 * previous page.
 */
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Administrator
{
    /// <summary>
    /// What a child with time limits sees and hears.
    /// </summary>
    public class TourChildExperience : PageTemplate
    {
        public TourChildExperience()
        {
            Title = "What your child sees";
            Padding = new Padding(7);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            // A zero MaximumSize height with AutoSize wraps the text at 600 pixels and lets the
            // label grow downward to fit.
            panel.Controls.Add(new Label
            {
                AutoSize = true,
                MaximumSize = new System.Drawing.Size(600, 0),
                Text = "When your child signs in, a clock appears beside the taskbar. Pointing at it shows the time left; clicking it shows "
                    + "a short report, and its menu opens the details of the limits and a chart of past use.\r\n\r\n"
                    + "As time runs down, a note pops up from the clock an hour, 30, 15, 5, 2 and 1 minutes before the end, with a sound. "
                    + "A voice can also read out the time left, regularly or every five minutes at the end, as your child chooses in the clock's menu.\r\n\r\n"
                    + "When the time is up, a screen says so, and when the computer can be used again. Your child can then sign out, "
                    + "or let someone else sign in. A little later the computer signs your child out.",
            });
            Button doneButton = new Button { Text = "Done", AutoSize = true, Margin = new Padding(3, 12, 3, 3) };
            doneButton.Click += delegate { Frame.GoBack(); };
            panel.Controls.Add(doneButton);
            Controls.Add(panel);
            // Brought to the front so the Fill panel lays out below the title label docked at the
            // top.
            panel.BringToFront();
        }
    }
}

using System;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Navigator;

namespace Cyvavo.TimeLimits.Administrator
{
    public partial class WhatsNext : PageTemplate
    {
        public WhatsNext()
        {
            InitializeComponent();
            // Mono sizes the panel from the explanation's unwrapped height, which leaves the
            // button below the panel's edge; the height for the panel's width is right.
            if (Type.GetType("Mono.Runtime") != null)
                flowLayoutPanel1.MinimumSize = flowLayoutPanel1.GetPreferredSize(new System.Drawing.Size(flowLayoutPanel1.Width, 0));
        }

        void DoneButton_Click(object sender, EventArgs e)
        {
            // Continue returns to the previous page.
            Frame.GoBack();
        }

        private void Explanation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link area covers only part of the explanation text, so any click on it opens the
            // tour page.
            Frame.Go(new TourChildExperience());
        }
    }
}

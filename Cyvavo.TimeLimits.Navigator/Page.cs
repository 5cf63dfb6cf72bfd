using System;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Navigator
{
    /// <summary>
    /// One page shown in a Frame. The frame calls OnPageEnter each time the page becomes the
    /// current one, and OnPageExited each time it stops being it.
    /// </summary>
    public class Page : UserControl
    {
        /// <summary>
        /// The frame showing this page, set when the page is first shown.
        /// </summary>
        public Frame Frame { get; internal set; }

        public virtual void OnPageEnter(EventArgs e)
        {
        }

        public virtual void OnPageExited(EventArgs e)
        {
        }
    }
}

/*
 * Table layout panel whose constructor turns on double buffering, so repaints are drawn off-screen
 * first.
 */
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public class FlickerlessTableLayoutPanel : TableLayoutPanel
    {
        public FlickerlessTableLayoutPanel()
        {
            DoubleBuffered = true;
        }
    }
}

/*
 * A flow layout panel that turns on double buffering at construction, reducing flicker when its
 * child controls redraw.
 */
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.ClientCommon
{
    class FlickerlessFlowLayoutPanel : System.Windows.Forms.FlowLayoutPanel
    {
        public FlickerlessFlowLayoutPanel()
        {
            DoubleBuffered = true;
        }
    }
}

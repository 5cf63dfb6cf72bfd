using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Shows and restores the window while remembering the last positioning of the window.
    /// Only one of these can be active at a time.
    /// </summary>
    public class ChildStatusController : IChildStatus
    {
        /// <summary>
        /// Points to the current window or null. The Disposed and FormClosed handlers reset it, so
        /// a closed window is recreated on the next show.
        /// </summary>
        public ChildStatus activeForm;
        #region Public Members

        public void ShowHistory()
        {
            CreateActiveFormIfNecessary();
            activeForm.ShowHistory();
        }

        public void ShowDetails()
        {
            CreateActiveFormIfNecessary();
            activeForm.ShowDetails();
        }

        public void Hide()
        {
            // Hiding a window that is disposed or mid-dispose would throw, so that case is
            // ignored.
            if (activeForm != null && !activeForm.IsDisposed && !activeForm.Disposing)
            {
                activeForm.Hide();
            }
        }

        #endregion
        #region Non-Public Members

        /// <summary>
        /// The bounds are held here instead of on the form, so they outlive a closed window and are
        /// reapplied to the next one.
        /// </summary>
        Rectangle? activeBounds = null;

        FormWindowState? activeWindowState = null;

        /// <summary>
        /// Creates the form and restores its former state if it has not been
        /// created already or if it has already been disposed.
        /// </summary>
        void CreateActiveFormIfNecessary()
        {
            // A window that is disposing counts as gone, so a new one is made instead of reusing a
            // dying form.
            if (activeForm == null || activeForm.IsDisposed || activeForm.Disposing)
            {
                activeForm = new ChildStatus();
                // Bounds are applied before the window state, so a maximized window restores to
                // its last normal-size rectangle.
                if (activeBounds.HasValue)
                {
                    activeForm.Bounds = activeBounds.Value;
                }
                if (activeWindowState.HasValue)
                {
                    activeForm.WindowState = activeWindowState.Value;
                }
                // The handlers are attached after the restore, so setting the restored Bounds and
                // WindowState does not overwrite the saved values.
                activeForm.Disposed += Form_Disposed;
                activeForm.FormClosed += Form_FormClosed;
                activeForm.Layout += Form_Layout;
                activeForm.LocationChanged += Form_LocationChanged;
            }
        }

        private void Form_LocationChanged(object sender, EventArgs e)
        {
            RememberFormPositionIfNecessary(sender);
        }

        private void Form_Layout(object sender, LayoutEventArgs e)
        {
            RememberFormPositionIfNecessary(sender);
        }

        /// <summary>
        /// Remembers where the window is positioned so that when it is restored it is
        /// restored there.
        /// </summary>
        /// <param name="sender"></param>
        void RememberFormPositionIfNecessary(object sender)
        {
            var form = (Form)sender;
            // Events from a window that was replaced are ignored, so it cannot overwrite the saved
            // position.
            if (ReferenceEquals(form, activeForm))
            {
                activeWindowState = activeForm.WindowState;
                // Bounds are saved only in Normal state. Minimized or maximized bounds would
                // restore the window wrongly, e.g. off-screen.
                if (activeForm.WindowState == FormWindowState.Normal)
                {
                    activeBounds = form.Bounds;
                }
            }
        }

        /// <summary>
        /// If we are closed, forget it.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = (Form)sender;
            if (ReferenceEquals(form, activeForm))
            {
                // Only clears the reference; the saved bounds and state are kept for the next
                // window.
                activeForm = null;
            }
        }

        /// <summary>
        /// If we are disposed, forget it.
        /// </summary>
        private void Form_Disposed(object sender, EventArgs e)
        {
            var form = (Form)sender;
            if (ReferenceEquals(form, activeForm))
            {
                activeForm = null;
            }
        }

        #endregion
    }
}

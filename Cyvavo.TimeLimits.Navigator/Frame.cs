using System;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Navigator
{
    /// <summary>
    /// Shows one page at a time and keeps the pages gone through, so that GoBack returns to the
    /// previous one as it was left.
    /// </summary>
    public class Frame : UserControl
    {
        private NavigationStack stack = new NavigationStack();

        public event EventHandler<NavigatedEventArgs> Navigated;

        public Page CurrentPage
        {
            get { return this.stack.Count == 0 ? null : this.stack.Peek(); }
        }

        /// <summary>
        /// Leaves the current page (kept for GoBack) and shows the new one.
        /// </summary>
        public void Go(Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            Page from = this.CurrentPage;
            if (from != null)
            {
                from.OnPageExited(EventArgs.Empty);
                from.Visible = false;
            }

            // A page pushed out of the full stack is never shown again.
            Page lost = this.stack.Push(page);
            if (lost != null)
            {
                this.Controls.Remove(lost);
                lost.Dispose();
            }

            page.Frame = this;
            page.Dock = DockStyle.Fill;
            this.Controls.Add(page);
            page.Visible = true;
            this.OnNavigated(new NavigatedEventArgs(from, page));
            page.OnPageEnter(EventArgs.Empty);
        }

        /// <summary>
        /// Closes the current page and shows the one before it again.
        /// </summary>
        public void GoBack()
        {
            Page from = this.stack.Pop();
            from.OnPageExited(EventArgs.Empty);
            this.Controls.Remove(from);

            Page to = this.CurrentPage;
            if (to != null)
            {
                to.Visible = true;
            }
            this.OnNavigated(new NavigatedEventArgs(from, to));
            if (to != null)
            {
                to.OnPageEnter(EventArgs.Empty);
            }
            from.Dispose();
        }

        protected virtual void OnNavigated(NavigatedEventArgs e)
        {
            EventHandler<NavigatedEventArgs> handler = this.Navigated;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}

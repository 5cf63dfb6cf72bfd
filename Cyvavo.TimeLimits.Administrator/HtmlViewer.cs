/*
 * Shows an HTML page with a Done button that goes back. Every navigation the embedded browser
 * starts is cancelled, except the page's own text loading as about:blank. A cancelled address runs
 * the action registered for it in InternalLinks, matched exactly but ignoring case; failing that,
 * any address not starting with "internal:" opens in the web browser.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Navigator;

namespace Cyvavo.TimeLimits.Administrator
{
    /// <summary>
    /// Shows an HTML page. Links to "internal:..." addresses run the action registered for them in
    /// InternalLinks; other links open in the web browser.
    /// </summary>
    public class HtmlViewer : PageTemplate
    {
        private readonly WebBrowser browser;

        public HtmlViewer(string html)
        {
            InternalLinks = new Dictionary<string, Action<Frame>>(StringComparer.OrdinalIgnoreCase);
            // The lazy match takes the first title on one line, since "." does not cross line
            // breaks; with no match Groups[1].Value is empty and the title is blank.
            Title = System.Text.RegularExpressions.Regex.Match(html, "<title>(.*?)</title>").Groups[1].Value;

            Button doneButton = new Button { Text = "Done", AutoSize = true, Anchor = AnchorStyles.Right };
            doneButton.Click += delegate { Frame.GoBack(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(doneButton);

            browser = new WebBrowser { Dock = DockStyle.Fill, AllowWebBrowserDrop = false, IsWebBrowserContextMenuEnabled = false, WebBrowserShortcutsEnabled = false };
            browser.Navigating += Browser_Navigating;
            browser.DocumentText = html;

            Controls.Add(browser);
            Controls.Add(buttons);
            // The browser is added before the buttons, so it is brought to the front to be docked
            // last and fill the space the bottom panel leaves.
            browser.BringToFront();
        }

        public Dictionary<string, Action<Frame>> InternalLinks { get; private set; }

        private void Browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            string url = e.Url.OriginalString;
            if (url == "about:blank")
                return;

            // The page itself never navigates away.
            e.Cancel = true;
            Action<Frame> action;
            // An "internal:" address with no registered action is cancelled and does nothing.
            if (InternalLinks.TryGetValue(url, out action))
                action(Frame);
            else if (!url.StartsWith("internal:", StringComparison.OrdinalIgnoreCase))
                Browser.OpenBrowserToUrl(url);
        }
    }
}

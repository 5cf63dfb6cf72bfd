/*
 * Builds a window with two tabs that show the signed-in child's limits and usage charts. Each
 * ShowDetails or ShowHistory call fetches the full state from the service over a new connection
 * and redraws both tabs before selecting the one requested. A second form is a borderless dark
 * window that covers the primary screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// The child's own limits (details) and past use (history), read from the service each time
    /// they are shown; nothing here changes them.
    /// </summary>
    public class ChildStatus : Form
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly TabPage detailsTab = new TabPage("Time limits") { BackColor = SystemColors.Window, AutoScroll = true };
        private readonly TabPage historyTab = new TabPage("History charts");
        private readonly CalendarReport calendarReport = new CalendarReport { Dock = DockStyle.Top, AutoSize = true };
        private readonly HistoryChart historyChart = new HistoryChart { Dock = DockStyle.Fill };

        public ChildStatus()
        {
            Text = "TimesUpKidz";
            Icon = ClientCommon.Properties.Resources.AlarmClock;
            Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(820, 600);
            StartPosition = FormStartPosition.CenterScreen;
            detailsTab.Controls.Add(calendarReport);
            historyTab.Controls.Add(historyChart);
            tabs.TabPages.Add(detailsTab);
            tabs.TabPages.Add(historyTab);
            Controls.Add(tabs);
        }

        public void ShowDetails()
        {
            ShowTab(detailsTab);
        }

        public void ShowHistory()
        {
            ShowTab(historyTab);
        }

        /// <summary>
        /// Each call fetches the state again, so the window shows current data every time it is
        /// opened, not the data from when it was built.
        /// </summary>
        private void ShowTab(TabPage tab)
        {
            ServiceState state;
            // The connection is disposed as soon as GetState returns; all drawing works from that
            // snapshot.
            using (ServiceConnection connection = new ServiceConnection())
            {
                state = connection.Service.GetState();
            }
            Account account = new Mirror().CurrentIdentity();
            // "Now" is the service's last update time, not the local clock. If LastUpdated has no
            // value, Value throws InvalidOperationException.
            DateTime now = state.History.LastUpdated.Value;
            Show();
            calendarReport.Draw(state, account, now, 15, false);
            historyChart.DrawChart(state.History.Find(account, new UsageLog(account)), now, state.GlobalOptions.WeekStartsOn);
            // Both tabs are redrawn on every call, so switching tabs afterwards shows data from
            // the same fetch.
            tabs.SelectedTab = tab;
            Activate();
        }
    }

    /// <summary>
    /// Covers the screen behind the out-of-time message.
    /// </summary>
    public class CriticalMessengerBackground : Form
    {
        public CriticalMessengerBackground()
        {
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            // Only the primary screen's bounds are taken, so other monitors stay uncovered.
            Bounds = Screen.PrimaryScreen.Bounds;
            BackColor = Color.FromArgb(32, 40, 64);
            ShowInTaskbar = false;
            Text = "TimesUpKidz";
        }
    }
}

/*
 * Shows an out-of-time notice on a separate desktop and returns the user to the default desktop.
 * The first ShowOutOfTime creates a desktop with a fresh name and starts a thread that switches to
 * it, moves itself onto it and runs the OutOfTime form in its own message loop. A second thread
 * waits for that one to end and then disposes the desktop. Later calls refresh the open form's
 * report and switch back to the alternate desktop. Hide and the form's log-off and switch-user
 * buttons return to the default desktop, and Dispose sets the event the form was given and
 * restores the default desktop.
 */
using System;
using System.Threading;
using Cyvavo.TimeLimits.Common;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.StatusMonitor
{
	public class CriticalMessenger : ICriticalMessenger, IDisposable
	{
        private int disposeCount = 0;
        /// <summary>
        /// Handed to the OutOfTime form when it is built, and set only by Dispose.
        /// </summary>
        private readonly ManualResetEvent closeAlternateDesktop = new ManualResetEvent(false);
        /// <summary>
        /// Opened when the object is constructed, so Hide, both button handlers and Dispose can
        /// switch back to it.
        /// </summary>
        private DesktopSafeHandle defaultDesktop = DesktopSafeHandle.OpenDefault();
        private DesktopSafeHandle alternateDesktop;
        private IWindowsController windowsController;
        private OutOfTime outOfTime;
        private DefaultConstructor<QuickReportData> reportFactory;

        public CriticalMessenger
            (IWindowsController windowsController, DefaultConstructor<QuickReportData> reportFactory)
		{
            if (windowsController == null) { throw new ArgumentNullException("windowsController"); }
            if (reportFactory == null) { throw new ArgumentNullException("reportFactory"); }

			this.windowsController = windowsController;
            this.reportFactory = reportFactory;
		}

		public void ShowOutOfTime()
		{
            Log.Information("StatusMonitor.CriticalMessenger.ShowOutOfTime {0}", Environment.UserName);

            if (alternateDesktop == null)
            {
                // A new Guid string gives each alternate desktop a fresh name.
                alternateDesktop = DesktopSafeHandle.CreateFromName(Guid.NewGuid().ToString());

                Thread alternateDesktopThread = new Thread(delegate()
                {
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                    alternateDesktop.SwitchTo();
                    // The thread is moved before the form is built, because windows belong to the
                    // desktop of the thread that creates them.
                    alternateDesktop.MoveThreadTo();

                    outOfTime = new OutOfTime(closeAlternateDesktop);
                    outOfTime.ClickLogOff += OutOfTime_ClickLogOff;
                    outOfTime.ClickSwitchUser += OutOfTime_ClickSwitchUser;
                    outOfTime.UpdateQuickReport(reportFactory());

                    // Application.Run blocks until the form closes, so this thread, and with it
                    // the Join in watchThread, lasts as long as the notice is open.
                    System.Windows.Forms.Application.Run(outOfTime);
                });

                Thread watchThread = new Thread(delegate()
                {
                    // The desktop is disposed only after the form's thread has ended, so its
                    // handle stays valid while the form runs on it.
                    alternateDesktopThread.Join();
                    alternateDesktop.Dispose();
                });

                alternateDesktopThread.Start();
                watchThread.Start();
            }
            else
            {
                // Later calls reuse the open notice: refresh its figures on the thread that owns
                // it, once that thread has made its window (until then it fills them itself), and
                // bring the desktop forward again.
                OutOfTime notice = outOfTime;
                if (notice != null && notice.InvokeRequired)
                {
                    QuickReportData report = reportFactory();
                    notice.Invoke(new MethodInvoker(delegate { notice.UpdateQuickReport(report); }));
                }
                alternateDesktop.SwitchTo();
            }
		}

        public void Hide()
        {
            Log.Information("StatusMonitor.CriticalMessenger.Hide {0}", Environment.UserName);
            defaultDesktop.SwitchTo();
        }

		void OutOfTime_ClickSwitchUser(object sender, System.EventArgs e)
		{
            defaultDesktop.SwitchTo();
			// The default desktop is restored first, so the user is back on the normal desktop
			// before the session is disconnected.
			windowsController.SwitchUser();
		}

		void OutOfTime_ClickLogOff(object sender, System.EventArgs e)
		{
            defaultDesktop.SwitchTo();
			// The default desktop is restored first, so the user is back on the normal desktop
			// before the log-off starts.
			windowsController.LogOff();
		}

        protected virtual void Dispose(bool disposing)
        {
            // Interlocked.Increment lets only the first Dispose(true) run the cleanup, even when
            // calls overlap: it returns 1 for the first call and 2, 3 and so on after that.
            if (disposing && Interlocked.Increment(ref disposeCount) == 1)
            {
                if (closeAlternateDesktop != null) { closeAlternateDesktop.Set(); }

                if (defaultDesktop != null)
                {
                    defaultDesktop.SwitchTo();
                    defaultDesktop.Dispose();
                }
            }
		}

		public void Dispose()
		{
			this.Dispose(true);
		}
	}
}

/*
 * Starts the status monitor. It builds the notifiers, timer, messenger and status controller, then
 * wires them into a Communicator and a NotifierHost. The host also gets the session watcher,
 * single-instance handle and tutorial. The communicator is initialized before the host's message
 * loop runs.
 */
using System;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // A single report-building delegate is shared by the critical messenger, the
            // communicator and the host.
            DefaultConstructor<QuickReportData> reportBuilder = QuickReportData.CreateFromService;
            // The same persister instance goes to both the communicator and the Tutorial.
            var persister = new ChildOptionsPersister();
            var communicator = new Communicator<AudioNotifier, IconNotifier, DisconnectCountdownTimer, CriticalMessenger, ChildStatusController, ChildOptionsPersister>
            {
                AudioNotifier = new AudioNotifier(),
                IconNotifier = new IconNotifier(),
                Timer = new DisconnectCountdownTimer(),
                CriticalMessenger = new CriticalMessenger(new WindowsController(), reportBuilder),
                ChildStatus = new ChildStatusController(),
                ChildOptionsPersister = persister,
                ReportBuilder = reportBuilder,
            };
            var host = new NotifierHost<SessionWatcher, Communicator<AudioNotifier, IconNotifier, DisconnectCountdownTimer, CriticalMessenger, ChildStatusController, ChildOptionsPersister>, ApplicationCloser, SingleInstanceHandle, Tutorial>
            {
                SessionWatcher = new SessionWatcher(),
                Communicator = communicator,
                SingleInstanceHandle = new SingleInstanceHandle(),
                ReportBuilder = reportBuilder,
                Tutorial = new Tutorial(persister),
            };
            // Set after construction because the closer needs a reference to the host itself.
            host.ApplicationCloser = new ApplicationCloser(host);

            // Must run before Application.Run, which blocks until the host's loop ends.
            communicator.Initialize();
            Application.Run(host);
        }
    }
}

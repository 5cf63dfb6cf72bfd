using System.Windows.Forms;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Closes the form which keeps this application open.
    /// </summary>
    public class ApplicationCloser : IApplicationCloser
    {
        /// <summary>
        /// This should be the <see cref="System.Windows.Forms.Form"/> which is keeping
        /// this application open.
        /// </summary>
        Form FormToClose { get; set; }

        /// <summary>
        /// The form is stored as given; Close later acts on that same instance.
        /// </summary>
        public ApplicationCloser(Form formToClose)
        {
            FormToClose = formToClose;
        }

        public void Close()
        {
            FormToClose.Close();
        }
    }
}

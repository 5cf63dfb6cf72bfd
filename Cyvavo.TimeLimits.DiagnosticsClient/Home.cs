/*
 * Collects an email address and a comment, then builds an error report on a background worker and
 * either submits it to a web service or, if that fails, writes it to a file in the user's Personal
 * folder. SetDialogState alone sets which controls are enabled and what the status label shows.
 * The constructor calls it with the first state, and the worker reaches it through ReportProgress
 * so that control updates run on the UI thread. A context menu also turns a chosen report file
 * into an XML file next to it, or opens a report viewer modally.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using Cyvavo.Diagnostics;
using TimesUpKidzWebService = Cyvavo.Diagnostics.TimesUpKidzWebService;



namespace Cyvavo.TimeLimits.DiagnosticsClient
{
    public partial class Home : Form
    {
        /// <summary>
        /// Each value has its own case in SetDialogState, and any value without a case throws
        /// there.
        /// </summary>
        private enum DialogState { ReadyToSendFirstTime, CreatingReport, Sending, Sent, ReportSavedToFile };
        private const string supportEmail = "support@parental-timer.example";
        /// <summary>
        /// Each failed send writes to this one path, replacing the report saved before it.
        /// </summary>
        private readonly string errorFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TimesUpKidzErrorReport");
        private const string errorFileName = "TimesUpKidzErrorReport";
        private ErrorServices errorServices = new ErrorServices();

        private Regex emailPattern = new Regex(@"^\s*\S+@\S+\.\S+\s*$"); //intentionally simple, just to check for accidental typos



        public Home()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because it sets properties on the controls
            // created there.
            SetDialogState(DialogState.ReadyToSendFirstTime);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Child controls that set no font of their own inherit this 12-point message-box font.
            this.Font = new Font(SystemFonts.MessageBoxFont.Name, 12);
        }
        

        /// <summary>
        /// Runs on the worker thread, so it never touches controls itself. It passes each new state
        /// as the ReportProgress user state, and the percentage is always 0.
        /// </summary>
        void Background_DoWork(object sender, DoWorkEventArgs e)
        {            
            // The array built in SendButton_Click holds the email at index 0 and the comment at
            // index 1.
            string[] texts = (string[])e.Argument;
            ErrorReport report = errorServices.CreateErrorReport(30, texts[0], texts[1]);
            worker.ReportProgress(0, DialogState.Sending);
            // A false result covers both a service that answers false and any exception, so either
            // one leads to the file fallback.
            if (SubmitReportViaInternet(report))
                worker.ReportProgress(0, DialogState.Sent);
            else
            {
                SerializeDataSetToFile(report, errorFilePath);
                worker.ReportProgress(0, DialogState.ReportSavedToFile);
            }
        }
                
        private void SendButton_Click(object sender, EventArgs e)
        {
            if (emailPattern.IsMatch(emailTextBox.Text))
            {
                // Setting this state disables Send before the worker starts, so a second click
                // cannot call RunWorkerAsync while the worker is busy. The worker gets the texts
                // read here, on the UI thread.
                SetDialogState(DialogState.CreatingReport);
                worker.RunWorkerAsync(new string[] { emailTextBox.Text, commentTextBox.Text });
            }
            else
                MessageBox.Show(Properties.Resources.InvalidEmailAddress, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
        }

        /// <summary>
        /// Serializes the report into memory and sends the bytes in one call. Any exception thrown
        /// while serializing, connecting or calling returns false instead of propagating.
        /// </summary>
        private bool SubmitReportViaInternet(DataSet report)
        {            
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    errorServices.SerializeDataSet(report, stream);
                    stream.Flush();
                    TimesUpKidzWebService.WebService webService = new TimesUpKidzWebService.WebService();
                    return webService.SubmitErrorReport(stream.ToArray());
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so only the latest report is kept.
        /// </summary>
        private void SerializeDataSetToFile(DataSet report, string path)
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Create))
            {
                errorServices.SerializeDataSet(report, fileStream);
            }
        }

        /// <summary>
        /// Every case sets the same group of properties, so the result does not depend on the state
        /// shown before.
        /// </summary>
        private void SetDialogState(DialogState state)
        {
            switch (state)
            {
                case DialogState.ReadyToSendFirstTime:
                    Cursor = Cursors.Default;
                    sendButton.Enabled = true;
                    doneButton.Enabled = false;
                    status.Visible = true;
                    status.Text = Properties.Resources.Introduction;
                    status.BackColor = SystemColors.ControlLight; 
                    status.ForeColor = Color.Black;
                    emailTextBox.Enabled = true;
                    emailCaption.Enabled = true;
                    commentTextBox.Enabled = true;
                    commentCaption.Enabled = true;
                    break;
                case DialogState.CreatingReport:
                case DialogState.Sending:
                    Cursor = Cursors.WaitCursor;
                    sendButton.Enabled = false;
                    doneButton.Enabled = false;
                    status.Visible = true;
                    // Both states share the busy look, and this inner switch only picks the status
                    // text.
                    switch (state)
                    {
                        case DialogState.CreatingReport: status.Text = Properties.Resources.WaitWhileErrorReportIsCreated; break;
                        case DialogState.Sending: status.Text = Properties.Resources.WaitWhileSending; break;
                    }
                    status.BackColor = Color.Blue;
                    status.ForeColor = Color.White;
                    emailTextBox.Enabled = false;
                    emailCaption.Enabled = false;
                    commentTextBox.Enabled = false;
                    commentCaption.Enabled = false;
                    break;
                case DialogState.Sent:
                    Cursor = Cursors.Default;
                    sendButton.Enabled = false;
                    doneButton.Enabled = true;
                    status.Visible = true;
                    status.Text = Properties.Resources.Thanks;
                    status.BackColor = Color.Green;
                    status.ForeColor = Color.White;
                    emailTextBox.Enabled = false;
                    emailCaption.Enabled = false;
                    commentTextBox.Enabled = false;
                    commentCaption.Enabled = false;
                    break;
                // Send and the inputs stay enabled so the user can try again. The status text
                // receives the support address as {0} and the saved file path as {1}.
                case DialogState.ReportSavedToFile:
                    Cursor = Cursors.Default;
                    sendButton.Enabled = true;
                    doneButton.Enabled = true;
                    status.Visible = true;
                    status.Text = string.Format(Properties.Resources.ErrorWhileSendingErrorReport, supportEmail, errorFilePath);
                    status.BackColor = Color.DarkRed;
                    status.ForeColor = Color.White;
                    emailTextBox.Enabled = true;
                    emailCaption.Enabled = true;
                    commentTextBox.Enabled = true;
                    commentCaption.Enabled = true;
                    break;
                default:
                    throw new NotImplementedException();
            }
            
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread.
        /// UserState is always a DialogState, because Background_DoWork passes nothing else.
        /// </summary>
        private void Background_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            SetDialogState((DialogState)e.UserState);
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void DecompressMenuItem_Click(object sender, EventArgs e)
        {
            openFileToDecompressDialog.ShowDialog();
        }

        /// <summary>
        /// For a selected file "report.dat", the output is "report.dat.xml". Invalid XML characters
        /// are removed before WriteXml. Any exception is shown as a warning, and the dialog is not
        /// cancelled.
        /// </summary>
        private void OpenFileToDecompress_FileOk(object sender, CancelEventArgs e)
        {
            try
            {
                string compressedFilePath = openFileToDecompressDialog.FileName;
                string uncompressedFilePath = compressedFilePath + ".xml";
                using (FileStream stream = new FileStream(compressedFilePath, FileMode.Open))
                {
                    DataSet xmlDataSet = errorServices.DeserializeDataSet(stream);
                    ErrorServices.RemoveInvalidXmlCharacters(xmlDataSet);
                    xmlDataSet.WriteXml(uncompressedFilePath);
                }
                if (MessageBox.Show("Decompressed error file. Delete uncompressed version?",
                                     "TimesUpKidz Diagnostics", MessageBoxButtons.YesNo,
                                     MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    // Yes deletes the selected input file. The read stream has already closed at
                    // the end of the using block.
                    File.Delete(compressedFilePath);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(string.Format("Could not decompress the error file. Error details:\r\n{0}", ex.Message), 
                                "TimesUpKidz Diagnostics", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OpenErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks this form until the viewer closes.
            ViewReport reportView = new ViewReport();
            reportView.ShowDialog();
        }
    }
}

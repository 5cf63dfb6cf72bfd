/*
 * A Windows Forms window that opens a saved, compressed error report and shows each table in it as
 * a read-only grid on its own tab. OnLoad asks for a file only when no tabs exist yet. A caller
 * that runs LoadReport before showing the form therefore skips the dialog. Cancelling the dialog
 * closes the form.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Cyvavo.Diagnostics;

namespace Cyvavo.TimeLimits.DiagnosticsClient
{
    /// <summary>
    /// Opens a saved (compressed) error report and shows each of its tables.
    /// </summary>
    public class ViewReport : Form
    {
        private readonly TabControl tables = new TabControl { Dock = DockStyle.Fill };

        public ViewReport()
        {
            Text = "TimesUpKidz Error Report";
            Size = new System.Drawing.Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(tables);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Tabs already present mean LoadReport ran before the form was shown.
            if (tables.TabCount > 0)
                return;
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Open a saved error report" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    LoadReport(dialog.FileName);
                else
                    Close();
            }
        }

        /// <summary>
        /// One tab per table of the report in the file.
        /// </summary>
        public void LoadReport(string path)
        {
            DataSet report;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                report = new ErrorServices().DeserializeDataSet(stream);
            }
            Text = "TimesUpKidz Error Report - " + Path.GetFileName(path);
            // Clearing first makes a second report replace the first instead of adding to it.
            tables.TabPages.Clear();
            foreach (DataTable table in report.Tables)
            {
                TabPage page = new TabPage(table.TableName);
                // With AllowUserToAddRows off, the grid shows no blank new-row line under the
                // data.
                page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells });
                tables.TabPages.Add(page);
            }
        }
    }
}

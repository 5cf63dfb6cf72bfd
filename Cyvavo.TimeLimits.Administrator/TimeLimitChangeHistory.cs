/*
 * Reads the machine's Application event log on a background worker, keeps each entry whose message
 * carries a limit-change tag in the EventsData table, and shows who changed the time limits and
 * when. Entering the page starts the worker. Progress 0 is run synchronously to clear the data and
 * suspend binding, the loop then reports intermediate percentages, and 100 shows either the grid
 * or the no-data label. The binding source is sorted newest first and is shared by the worker and
 * the UI. The worker removes its filter to mark entries replaced within a minute, and the 100 step
 * filters those rows out before resuming binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;

namespace Cyvavo.TimeLimits.Administrator
{
    /// <summary>
    /// Presents a list of when the time limits were changed.
    /// </summary>
    public class TimeLimitChangeHistory : PageTemplate
    {
        #region Constructors

        /// <summary>
        /// Prepares the TimeLimitChangeHistory instance.
        /// </summary>
        public TimeLimitChangeHistory()
        {
            InitializeComponent();
            // Mono draws no text in a cell whose row is not taller than its font's line plus the
            // cell padding; the designer's 22 px row is enough on Windows.
            if (Type.GetType("Mono.Runtime") != null)
                reportGrid.RowTemplate.Height += 3;
        }

        #endregion
        #region Page event handlers

        /// <summary>
        /// Calls the base handler and then starts the background work.
        /// </summary>
        public override void OnPageEnter(EventArgs e)
        {
            base.OnPageEnter(e);
            // BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called while
            // it is still busy, so the page must not be entered again before the previous run
            // completes.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Called when the user clicks the Done button.
        /// </summary>
        private void DoneButton_Click(object sender, EventArgs e)
        {
            Frame.GoBack();
        }

        #endregion
        #region Background worker event handlers

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Progress 0 runs on the UI thread, and is waited for, so it clears the data set and
            // suspends binding before rows are added from this worker thread.
            Invoke(new MethodInvoker(delegate { Worker_ProgressChanged(worker, new ProgressChangedEventArgs(0, null)); })); // Reset
            using (EventLog log = new EventLog(
                "Application", Environment.MachineName))
            {
                // Group 1 is everything after the comma up to the closing bracket, spaces
                // included, and is stored as Who.
                Regex regex = new Regex(@"\[tukevent:limitchange,([^\]]+)\]");
                EventLogEntryCollection entries = log.Entries;

                // With no entries, both the scan and the overwrite pass are skipped. Progress 100
                // is still reported, which shows the no-data label.
                if (entries.Count > 0)
                {
                    for (int i = 0; i < entries.Count; i++)
                    {
                        EventLogEntry entry = entries[i];
                        Match match = regex.Match(entry.Message);

                        if (match.Success)
                        {
                            eventsData.TimeLimitChangeHistory.AddTimeLimitChangeHistoryRow(
                                match.Groups[1].Captures[0].Value,
                                entry.TimeGenerated.ToLocalTime(),
                                false);
                        }

                        // This is the integer percentage of entries scanned, and it never reaches
                        // 100 inside the loop. It is reported only when above 0, because a 0
                        // report would clear the data set. With 200 entries, i = 10 and i = 11
                        // both give 5, so the same value can be reported twice.
                        int progressPercentage = (100 * i) / entries.Count;
                        if (progressPercentage > 0 && progressPercentage % 5 == 0)
                        {
                            worker.ReportProgress(progressPercentage);
                        }
                    }
                    // Drops the filter left by an earlier run, so the view holds every row,
                    // including those the previous pass marked as overwritten.
                    timeLimitChangeHistoryBindingSource.RemoveFilter();
                    DataView data = (DataView)timeLimitChangeHistoryBindingSource.List;
                    
                    // starting with the second row, calculate whether the prev row was "quickly overwritten"
                    for (int i = 1; i < data.Count; i++)
                    {
                        EventsData.TimeLimitChangeHistoryRow row = (EventsData.TimeLimitChangeHistoryRow)data[i].Row,
                            prev = (EventsData.TimeLimitChangeHistoryRow)data[i - 1].Row;

                        // The view is sorted When DESC, so prev is the newer entry, and row is
                        // marked when prev came less than a minute after it. Example: with entries
                        // at 10:00:30 and 10:00:00, the difference is 30 s, so the 10:00:00 row is
                        // marked and later hidden. The newest row is never marked.
                        row.WasOverwrittenQuickly = prev.When - row.When < TimeSpan.FromMinutes(1);
                    }
                }
            }
            
            worker.ReportProgress(100); // Done
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                eventsData.Clear();
                progressBar.Value = 0;
                progressBar.Visible = true;
                waitLabel.Visible = true;
                doneButton.Visible = false;
                reportGrid.Visible = false;
                descriptionLabel.Visible = false;
                noDataLabel.Visible = false;

                timeLimitChangeHistoryBindingSource.SuspendBinding();
            }
            else if (e.ProgressPercentage == 100)
            {
                // Counted before the filter is set below, so quickly overwritten rows still count
                // as data here.
                bool anyData = timeLimitChangeHistoryBindingSource.Count > 0;

                progressBar.Visible = false;
                waitLabel.Visible = false;
                descriptionLabel.Visible = anyData;
                noDataLabel.Visible = !anyData;
                reportGrid.Visible = anyData;
                doneButton.Visible = true;

                timeLimitChangeHistoryBindingSource.Filter
                    = "WasOverwrittenQuickly = false";
                // Resumes the binding suspended in the progress 0 step, so the grid picks up the
                // filtered, sorted rows in one pass.
                timeLimitChangeHistoryBindingSource.ResumeBinding();
                reportGrid.ClearSelection();
                doneButton.Focus();
            }
            else
            {
                // Only values from 5 to 95 reach this branch.
                progressBar.Value = e.ProgressPercentage;
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed read of the event log still ends the progress view, then says why.
            if (e.Error != null)
            {
                Worker_ProgressChanged(worker, new ProgressChangedEventArgs(100, null));
                MessageBox.Show(e.Error.Message, ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
        #region Highly automated code... don't want to edit this!

        /// <summary>
        /// Disposes the container that owns the binding source, then lets the base page dispose its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The grid binds its Who and When columns through the binding source to
        /// eventsData's TimeLimitChangeHistory table, and When is displayed with the "f" format.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeLimitChangeHistory));
            this.reportGrid = new System.Windows.Forms.DataGridView();
            this.whoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.whenDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeLimitChangeHistoryBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.eventsData = new Cyvavo.TimeLimits.Administrator.EventsData();
            this.doneButton = new System.Windows.Forms.Button();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.explanationFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.waitLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.noDataLabel = new System.Windows.Forms.Label();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.contentPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.reportGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeLimitChangeHistoryBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventsData)).BeginInit();
            this.explanationFlowPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // reportGrid
            // 
            this.reportGrid.AllowUserToAddRows = false;
            this.reportGrid.AllowUserToDeleteRows = false;
            this.reportGrid.AllowUserToResizeColumns = false;
            this.reportGrid.AllowUserToResizeRows = false;
            this.reportGrid.AutoGenerateColumns = false;
            this.reportGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.reportGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.reportGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.whoDataGridViewTextBoxColumn,
            this.whenDataGridViewTextBoxColumn});
            this.reportGrid.DataSource = this.timeLimitChangeHistoryBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.reportGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.reportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportGrid.Location = new System.Drawing.Point(0, 222);
            this.reportGrid.Name = "reportGrid";
            this.reportGrid.ReadOnly = true;
            this.reportGrid.RowHeadersVisible = false;
            this.reportGrid.Size = new System.Drawing.Size(641, 364);
            this.reportGrid.TabIndex = 1;
            this.reportGrid.Visible = false;
            // 
            // whoDataGridViewTextBoxColumn
            // 
            this.whoDataGridViewTextBoxColumn.DataPropertyName = "Who";
            this.whoDataGridViewTextBoxColumn.HeaderText = "Changed by";
            this.whoDataGridViewTextBoxColumn.Name = "whoDataGridViewTextBoxColumn";
            this.whoDataGridViewTextBoxColumn.ReadOnly = true;
            this.whoDataGridViewTextBoxColumn.Width = 104;
            // 
            // whenDataGridViewTextBoxColumn
            // 
            this.whenDataGridViewTextBoxColumn.DataPropertyName = "When";
            dataGridViewCellStyle2.Format = "f";
            dataGridViewCellStyle2.NullValue = null;
            this.whenDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.whenDataGridViewTextBoxColumn.HeaderText = "When";
            this.whenDataGridViewTextBoxColumn.Name = "whenDataGridViewTextBoxColumn";
            this.whenDataGridViewTextBoxColumn.ReadOnly = true;
            this.whenDataGridViewTextBoxColumn.Width = 70;
            // 
            // timeLimitChangeHistoryBindingSource
            // 
            this.timeLimitChangeHistoryBindingSource.AllowNew = false;
            this.timeLimitChangeHistoryBindingSource.DataMember = "TimeLimitChangeHistory";
            this.timeLimitChangeHistoryBindingSource.DataSource = this.eventsData;
            // 
            // eventsData
            // 
            this.eventsData.DataSetName = "EventsData";
            this.eventsData.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // doneButton
            // 
            this.doneButton.AutoSize = true;
            this.doneButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.doneButton.Location = new System.Drawing.Point(3, 60);
            this.doneButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
            this.doneButton.MinimumSize = new System.Drawing.Size(90, 0);
            this.doneButton.Name = "doneButton";
            this.doneButton.Size = new System.Drawing.Size(90, 26);
            this.doneButton.TabIndex = 0;
            this.doneButton.Text = "Done";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Visible = false;
            this.doneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(3, 130);
            this.descriptionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 12);
            this.descriptionLabel.MaximumSize = new System.Drawing.Size(600, 0);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(599, 80);
            this.descriptionLabel.TabIndex = 3;
            this.descriptionLabel.Text = resources.GetString("descriptionLabel.Text");
            this.descriptionLabel.Visible = false;
            // 
            // explanationFlowPanel
            // 
            this.explanationFlowPanel.AutoSize = true;
            this.explanationFlowPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.explanationFlowPanel.Controls.Add(this.waitLabel);
            this.explanationFlowPanel.Controls.Add(this.progressBar);
            this.explanationFlowPanel.Controls.Add(this.doneButton);
            this.explanationFlowPanel.Controls.Add(this.noDataLabel);
            this.explanationFlowPanel.Controls.Add(this.descriptionLabel);
            this.explanationFlowPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.explanationFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.explanationFlowPanel.Location = new System.Drawing.Point(0, 0);
            this.explanationFlowPanel.Name = "explanationFlowPanel";
            this.explanationFlowPanel.Size = new System.Drawing.Size(641, 222);
            this.explanationFlowPanel.TabIndex = 4;
            this.explanationFlowPanel.WrapContents = false;
            // 
            // waitLabel
            // 
            this.waitLabel.AutoSize = true;
            this.waitLabel.Location = new System.Drawing.Point(3, 3);
            this.waitLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.waitLabel.Name = "waitLabel";
            this.waitLabel.Size = new System.Drawing.Size(107, 16);
            this.waitLabel.TabIndex = 4;
            this.waitLabel.Text = "Creating report...";
            this.waitLabel.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(3, 22);
            this.progressBar.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(268, 23);
            this.progressBar.TabIndex = 5;
            this.progressBar.Visible = false;
            // 
            // noDataLabel
            // 
            this.noDataLabel.AutoSize = true;
            this.noDataLabel.Location = new System.Drawing.Point(3, 98);
            this.noDataLabel.MaximumSize = new System.Drawing.Size(600, 0);
            this.noDataLabel.Name = "noDataLabel";
            this.noDataLabel.Size = new System.Drawing.Size(589, 32);
            this.noDataLabel.TabIndex = 6;
            this.noDataLabel.Text = "TimesUpKidz couldn\'t find any record of when the time limits were changed. Maybe " +
                "the limits haven\'t been changed in a very long time, and/or the Microsoft Windows" +
                " Event Log was purged.";
            this.noDataLabel.Visible = false;
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Worker_DoWork);
            this.worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Worker_ProgressChanged);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted);
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.Controls.Add(this.reportGrid);
            this.contentPanel.Controls.Add(this.explanationFlowPanel);
            this.contentPanel.Location = new System.Drawing.Point(10, 48);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(641, 586);
            this.contentPanel.TabIndex = 5;
            // 
            // TimeLimitChangeHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.Controls.Add(this.contentPanel);
            this.Name = "TimeLimitChangeHistory";
            this.Size = new System.Drawing.Size(667, 649);
            this.Title = "See when time limits were changed";
            this.Controls.SetChildIndex(this.contentPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.reportGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeLimitChangeHistoryBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventsData)).EndInit();
            // Set once the data set is initialized: Mono refuses a sort while the list waits for it.
            this.timeLimitChangeHistoryBindingSource.Sort = "When DESC";
            this.explanationFlowPanel.ResumeLayout(false);
            this.explanationFlowPanel.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView reportGrid;
        private System.Windows.Forms.Button doneButton;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.FlowLayoutPanel explanationFlowPanel;
        private System.ComponentModel.BackgroundWorker worker;
        private System.Windows.Forms.Label waitLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private Label noDataLabel;
        private DataGridViewTextBoxColumn whoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn whenDataGridViewTextBoxColumn;
        /// <summary>
        /// Sorted newest first; the worker's overwrite check depends on this order, and the UI sets
        /// and clears its filter.
        /// </summary>
        private BindingSource timeLimitChangeHistoryBindingSource;
        /// <summary>
        /// Cleared at progress 0 and filled from the worker thread while binding is suspended.
        /// </summary>
        private EventsData eventsData;
        private Panel contentPanel;

        #endregion
    }
}

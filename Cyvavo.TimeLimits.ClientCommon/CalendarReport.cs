/*
 * Builds a WinForms table that lists an account's upcoming days, with each day's daily duration,
 * allowed hours, optional per-sitting and weekly limits, and a summary of today's usage. Draw
 * takes its figures from a CalendarReportData, disposes the previous cells and fills the table
 * from scratch. GetCellContent and DataRowIndexFromTableRowIndex map each table cell to a report
 * row. Clicking a date opens a shared context menu that PopulateDateContextMenu rebuilds for that
 * day. Each menu item carries its own CalendarReportClickEventArgs in Tag, and clicking it raises
 * one of four events. Menu_Opened and Menu_Closed find the clicked link through menu.Tag and
 * highlight it while the menu is open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.ClientCommon.Properties;

namespace Cyvavo.TimeLimits.ClientCommon
{
    //*********************************************************************
    ///<summary>
    /// Control that shows a calendar of upcoming days, including times of
    /// day during which session use is allowed, durations allowed during
    /// each session, and a day duration allowed.
    ///</summary>
    //*********************************************************************
    public class CalendarReport : UserControl
    {
        /// <summary>
        /// Cell spacing shared by plain and link labels: no bottom margin, so the line that
        /// Calendar_CellPaint draws along each row's bottom edge meets the next row.
        /// </summary>
        private static readonly Padding CellMargin = new Padding(1, 1, 1, 0);
        private static readonly Padding CellPadding = new Padding(2);
        /// <summary>
        /// One formatter shared by every cell and menu item. It shows days as hours and leaves out
        /// seconds once a span is longer than five minutes.
        /// </summary>
        private static TimeSpanFormatter fmt = new TimeSpanFormatter { ConvertDaysToHours = true, RemoveSecondsIfMoreThan = TimeSpan.FromMinutes(5) };
        /// <summary>
        /// Daily limits in minutes offered in the "set time" submenu, and passed to
        /// CalendarReportData.TimeLeftMenu for the rest-of-today submenu. The last entry equals the
        /// value that PopulateDateContextMenu labels as unlimited when it matches
        /// DurationLimit.MinutesInDay.
        /// </summary>
        public static readonly int[] DailyLimitDefault = { 0, 5, 10, 15, 20, 30, 45, 60, 75, 90, 105, 120, 150, 180, 210, 240, 300, 360, 1440 };
        /// <summary>
        /// Colours applied to a date link while its context menu is open. Menu_Closed puts the Link
        /// colours back.
        /// </summary>
        private static Color HighlightBackground = Color.FromArgb(0xf9, 0x95, 0x2b);
        private static Color HighlightForeground = Color.MidnightBlue;
        private static Color LinkBackground = Color.Transparent;
        private static Color LinkForeground = SystemColors.ControlText;
        /// <summary>
        /// Table row indexes. Row 1 holds today's data and row 2 the today summary, so later days
        /// start at row 3.
        /// </summary>
        private const int HeaderRow = 0;
        private const int TodaySummaryRow = 2;
        private IContainer components;
        /// <summary>
        /// The one context menu shared by every date link. It is created in InitializeComponent and
        /// owned by components, so Dispose releases it.
        /// </summary>
        private ContextMenuStrip menu;

        /// <summary>
        /// The table that holds every cell. It is created in code in the constructor and disposed
        /// with Controls by the base class.
        /// </summary>
        private FlickerlessTableLayoutPanel calendar;

        //=====================================================================
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu. The table and its cells are children in Controls
            // and are released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer code. The menu is built with components as its container, which ties its
        /// lifetime to Dispose.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(61, 4);
            // 
            // CalendarReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CalendarReport";
            this.Size = new System.Drawing.Size(745, 332);
            this.ResumeLayout(false);

        }

        #endregion

        //=====================================================================
        public CalendarReport()
        {
            // This runs first because the handlers attached below need the menu that
            // InitializeComponent creates.
            InitializeComponent();

            this.calendar = new FlickerlessTableLayoutPanel();
            this.calendar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.calendar.AutoSize = true;
            // CellPaint draws the header background and the row dividers. See Calendar_CellPaint.
            this.calendar.CellPaint += new TableLayoutCellPaintEventHandler(Calendar_CellPaint);
            // The table fills the control but also grows and shrinks to fit its content.
            this.calendar.Dock = DockStyle.Fill;
            this.Controls.Add(calendar);

            this.menu.Opened += new EventHandler(Menu_Opened);
            this.menu.Closed += new ToolStripDropDownClosedEventHandler(Menu_Closed);
        }

        #region Menu management
        //=====================================================================

        private void Menu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // menu.Tag is the LinkLabel set by PopulateDateContextMenu before the menu is shown,
            // so the cast assumes the menu was opened through DateLink_Click.
            ContextMenuStrip menu = (ContextMenuStrip)sender;
            LinkLabel link = (LinkLabel)menu.Tag;
            // Restores the normal look that StandardLinkLabel gives, undoing Menu_Opened.
            link.LinkBehavior = LinkBehavior.HoverUnderline;
            link.BackColor = LinkBackground;
            link.ForeColor = LinkForeground;
        }

        private void Menu_Opened(object sender, EventArgs e)
        {
            ContextMenuStrip menu = (ContextMenuStrip)sender;
            LinkLabel link = (LinkLabel)menu.Tag;
            // The link keeps the highlight colours and loses its hover underline until Menu_Closed
            // runs.
            link.LinkBehavior = LinkBehavior.NeverUnderline;
            link.BackColor = HighlightBackground;
            link.ForeColor = HighlightForeground;
        }

        #endregion

        #region When the user clicks different parts of the window
        //=====================================================================

        public event EventHandler<CalendarReportClickEventArgs> ClickDate;

        //*********************************************************************
        ///<summary>
        /// Raises the <see cref="ClickDate"/> event.
        ///</summary>
        ///
        ///<param name="args">
        /// Event arguments
        ///</param>
        //*********************************************************************
        protected virtual void OnClickDate(CalendarReportClickEventArgs args)
        {
            // Raised by the "more options" item. The args carry account and date with a null
            // Duration.
            if (ClickDate != null)
            {
                ClickDate(this, args);
            }
        }

        //=====================================================================

        public event EventHandler<CalendarReportClickEventArgs> ClickDuration;

        //*********************************************************************
        ///<summary>
        /// Raises the <see cref="ClickDuration"/> event.
        ///</summary>
        ///
        ///<param name="args">
        /// Event arguments
        ///</param>
        //*********************************************************************
        protected virtual void OnClickDuration(CalendarReportClickEventArgs args)
        {
            // Raised for block-all, add-minutes, remove-time, set-time and rest-of-today items.
            // args.Duration holds the new day limit the item represents, never null.
            if (ClickDuration != null)
            {
                ClickDuration(this, args);
            }
        }

        //=====================================================================

        public event EventHandler<CalendarReportClickEventArgs> ClickUnlimited;

        //*********************************************************************
        ///<summary>
        /// Raises the <see cref="ClickUnlimited"/> event.
        ///</summary>
        ///
        ///<param name="args">
        /// Event arguments
        ///</param>
        //*********************************************************************
        protected virtual void OnClickUnlimited(CalendarReportClickEventArgs args)
        {
            // Raised by the unlimited item. Its args carry a null Duration, so handlers must tell
            // this event apart by which one fired, not by the args.
            if (ClickUnlimited != null)
            {
                ClickUnlimited(this, args);
            }
        }

        //=====================================================================

        public event EventHandler<CalendarReportClickEventArgs> ClickRevertToTypical;

        //*********************************************************************
        ///<summary>
        /// Raises the <see cref="ClickRevertToTypical"/> event.
        ///</summary>
        ///
        ///<param name="args">
        /// Event arguments
        ///</param>
        //*********************************************************************
        protected virtual void OnClickRevertToTypical(CalendarReportClickEventArgs args)
        {
            // Raised only from the revert item, which is added just for one-day override rows.
            if (ClickRevertToTypical != null)
            {
                ClickRevertToTypical(this, args);
            }
        }
        #endregion

        #region Generating the Report
        //=====================================================================

        //*********************************************************************
        ///<summary>
        /// Draw a control containing a table showing forthcoming dates
        /// governed by each limit in the list
        ///</summary>
        ///
        ///<param name="state">
        /// State
        ///</param>
        ///
        ///<param name="account">
        /// Which account the report is for
        ///</param>
        ///
        ///<param name="now">
        /// The time at which the report should start
        ///</param>
        ///
        ///<param name="days">
        /// How many days to report
        ///</param>
        ///
        ///<param name="enableLinks">
        /// Determines whether links will be enabled in the report
        ///</param>
        //*********************************************************************
        public void Draw(ServiceState state, Account account, DateTime now, int days,
            bool enableLinks)
        {
            // Each of these checks throws before the table is touched, so a bad call leaves the
            // previous report on screen.
            if (state == null)
                throw new ArgumentNullException();
            if (account == null)
                throw new ArgumentNullException();
            // now must state whether it is UTC or local. Unspecified kind is rejected.
            if (now.Kind == DateTimeKind.Unspecified)
                throw new ArgumentOutOfRangeException();
            // At least two days are required.
            if (days < 2)
                throw new ArgumentOutOfRangeException();

            // All figures come from this one object, so the table, the summary and later menus all
            // see the same snapshot. Menus reach it through each row's Report.
            CalendarReportData report = new CalendarReportData(state, account, now, days);

            // Layout stays suspended until every cell is added, so the table is laid out once at
            // the end.
            calendar.SuspendLayout();
            // The old cells are disposed as they are removed, with their child labels and fonts.
            for (int i = calendar.Controls.Count - 1; i >= 0; i--)
                calendar.Controls[i].Dispose();
            calendar.Controls.Clear();
            // Rows are the header, today, the summary, the remaining days, and one extra trailing
            // row when ShowEveryDayRow is true. That extra row gets CellType.None in every column,
            // so it stays empty. Example: 7 report rows give 9 table rows, or 10 with the extra
            // row.
            calendar.RowCount = report.Count + 2 + (report.ShowEveryDayRow() ? 1 : 0);
            // Starts from the five ReportColumn values and drops one for each optional column that
            // is hidden.
            calendar.ColumnCount = Enum.GetValues(typeof(ReportColumn)).Length
                - (report.ShowSessionLimitColumn() ? 0 : 1) - (report.ShowWeekLimitColumn() ? 0 : 1);
            // Auto-sizing makes every row and column fit its content.
            foreach (RowStyle style in calendar.RowStyles)
                style.SizeType = SizeType.AutoSize;
            foreach (ColumnStyle style in calendar.ColumnStyles)
                style.SizeType = SizeType.AutoSize;

            for (int row = 0; row < calendar.RowCount; row++)
            {
                // Every enum column is visited even when hidden. GetCellContent returns None for
                // hidden columns, so nothing is added for them.
                foreach (ReportColumn column in Enum.GetValues(typeof(ReportColumn)))
                {
                    CellType cell = GetCellContent(column, row, report.Count,
                        report.ShowSessionLimitColumn(), report.ShowWeekLimitColumn());
                    ReportRow reportRow = null;
                    switch (cell)
                    {
                        case CellType.Date:
                            // Row 1 maps to report[0] (today) and row 3 onward to report[1]
                            // onward. See DataRowIndexFromTableRowIndex.
                            reportRow = report[DataRowIndexFromTableRowIndex(row)];
                            DelimitedLinkLabel dateLabel = StandardLinkLabel();
                            // The text shows the abbreviated day name and month/day, and a
                            // trailing " *" marks a one-day override. The bars around the text are
                            // part of the string handed to DelimitedLinkLabel.
                            dateLabel.Text = string.Format("|{0}, {1}{2}|",
                                DayOfWeekFormatter.AbbreviatedDayName(reportRow.Date.StartLocal),
                                reportRow.Date.StartLocal.ToString("MMM d"),
                                reportRow.IsOneDayOverride ? " *" : string.Empty);
                            if (!enableLinks)
                            {
                                // With links disabled, the link area is removed and no Click
                                // handler is attached, so the date shows as plain text.
                                dateLabel.Links.Clear();
                            }
                            else
                            {
                                dateLabel.Click += new EventHandler(DateLink_Click);
                            }
                            // DateLink_Click reads the row back from Tag to build that day's menu.
                            dateLabel.Tag = reportRow;
                            calendar.Controls.Add(dateLabel, (int)column, row);
                            break;
                        
                        case CellType.DurationLimit:
                            reportRow = report[DataRowIndexFromTableRowIndex(row)];
                            Label label = StandardLabel();
                            // Unlimited shows the resource text and a fully blocked day shows zero
                            // minutes. Any other limit is formatted by the shared formatter.
                            label.Text = reportRow.DayDuration.IsUnlimited ? Properties.Resources.CalendarDurationUnlimited
                                : reportRow.DayDuration.BlocksEntireDay ? fmt.ZeroMinutes()
                                : fmt.Format(reportRow.DayDuration);
                            calendar.Controls.Add(label, (int)column, row);
                            break;
                        
                        case CellType.Header:
                            label = StandardLabel();
                            // Header text is picked by column. The final branch covers WeekLimit,
                            // the only column left.
                            label.Text =
                                  column == ReportColumn.Date ? Properties.Resources.CalendarColumnDate
                                : column == ReportColumn.DayLimit ? Properties.Resources.CalendarColumnDailyLimit
                                : column == ReportColumn.Hours ? Properties.Resources.CalendarColumnTimesOfDay
                                : column == ReportColumn.SessionLimit ? Properties.Resources.CalendarColumnPerSitting
                                : Properties.Resources.CalendarColumnWeeklyLimit;
                            calendar.Controls.Add(label, (int)column, row);
                            break;

                        case CellType.HourLimit:
                            reportRow = report[DataRowIndexFromTableRowIndex(row)];
                            label = StandardLabel();
                            // Order matters. Fully blocked is checked before "no limit". At most
                            // two blocked ranges are written out through ToString. Three or more
                            // blocked ranges collapse to the "custom" text.
                            label.Text = reportRow.WhenLimit.BlocksEntireDay ? Properties.Resources.CalendarHourlyLimitAllBlocked
                                : !reportRow.WhenLimit.HasLimit ? Properties.Resources.CalendarHourlyLimitAllAllowed
                                : reportRow.WhenLimit.FindRanges(WhenLimitStatus.Blocked).Count <= 2
                                    ? reportRow.WhenLimit.ToString()
                                    : Properties.Resources.CalendarHourlyLimitCustom;
                            calendar.Controls.Add(label, (int)column, row);
                            break;

                        case CellType.SessionLimit:
                            reportRow = report[DataRowIndexFromTableRowIndex(row)];
                            label = StandardLabel();
                            // A null SessionLimit means no per-sitting limit. Otherwise the
                            // sitting length and the break length are both formatted.
                            label.Text = (reportRow.SessionLimit == null) ? Properties.Resources.CalendarSittingLimitNone
                                : string.Format(Properties.Resources.CalendarSittingLengthWithBreak,
                                    fmt.Format(reportRow.SessionLimit.Value.LengthTimeSpan),
                                    fmt.Format(reportRow.SessionLimit.Value.BreakTimeSpan));
                            calendar.Controls.Add(label, (int)column, row);
                            break;

                        case CellType.WeeklyLimit:
                            reportRow = report[DataRowIndexFromTableRowIndex(row)];
                            label = StandardLabel();
                            // WeekDuration is in hours. 168 (a full week) shows as unlimited, 0 as
                            // zero hours, and anything else is converted through
                            // TimeSpan.FromHours, e.g. 10 shows as ten hours.
                            label.Text = (reportRow.WeekDuration == 168) ? Properties.Resources.CalendarWeeklyUnlimited
                                : (reportRow.WeekDuration == 0) ? fmt.ZeroHours()
                                : fmt.Format(TimeSpan.FromHours(reportRow.WeekDuration));
                            calendar.Controls.Add(label, (int)column, row);
                            break;

                        case CellType.TodaySummary:
                            // The summary notes stack top-down without wrapping, one note per
                            // line.
                            FlickerlessFlowLayoutPanel panel = new FlickerlessFlowLayoutPanel()
                            {
                                FlowDirection = FlowDirection.TopDown,
                                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                                AutoSize = true,
                                WrapContents = false,
                            };

                            panel.SuspendLayout();
                            // The first note always appears. It is marked as an error when five
                            // minutes or less are left today, and as information otherwise.
                            panel.Controls.Add(FlaggedNote(
                                string.Format(Properties.Resources.TodayLeftAndUsed,
                                    fmt.Format(report.LeftToday),
                                    fmt.Format(report.UsedToday)),
                                report.LeftToday > TimeSpan.FromMinutes(5) ? NoteSeverity.Information : NoteSeverity.Error));
                            if (report.IsWeekDurationRelevant())
                            {
                                // The weekly note names the first and last day of the week, taken
                                // from WeekStartsOn and the day before it. It uses the same
                                // five-minute threshold as the daily note.
                                panel.Controls.Add(FlaggedNote(
                                    string.Format(Properties.Resources.TodayLeftAndUsedThisWeek,
                                    fmt.Format(report.LeftThisWeek),
                                    CultureInfo.CurrentUICulture.DateTimeFormat.GetAbbreviatedDayName(
                                        state.GlobalOptions.WeekStartsOn),
                                    CultureInfo.CurrentUICulture.DateTimeFormat.GetAbbreviatedDayName(
                                        Calculator.PriorDayOfWeek(state.GlobalOptions.WeekStartsOn)),
                                    fmt.Format(report.UsedThisWeek)),
                                    report.LeftThisWeek > TimeSpan.FromMinutes(5) ? NoteSeverity.Information : NoteSeverity.Error));
                            }
                            // A negative UntilDisconnect is read as time to wait before use is
                            // allowed. Its absolute value is shown.
                            if (report.LeftToday > TimeSpan.Zero && report.UntilDisconnect < TimeSpan.Zero)
                            {
                                panel.Controls.Add(FlaggedNote(
                                    string.Format(Properties.Resources.TodayMustWait,
                                        fmt.Format(report.UntilDisconnect.Duration())),
                                    NoteSeverity.Warning));
                            }
                            else if (report.LeftToday > TimeSpan.Zero && report.UntilDisconnect > TimeSpan.Zero
                                && report.UntilDisconnect < report.LeftToday)
                            {
                                panel.Controls.Add(FlaggedNote(
                                    string.Format(Properties.Resources.TodayLimitedTimeRightNow,
                                        fmt.Format(report.UntilDisconnect)),
                                    NoteSeverity.Warning));
                            }

                            // This is the part of today's daily limit not yet used, floored at
                            // zero. Example: a 120-minute limit with 30 used gives 90.
                            TimeSpan timeAvailable = Calculator.MaxTimeSpan(
                                    TimeSpan.Zero,
                                    report[0].DayDuration - report.UsedToday);
                            // The unused limit is capped by the time remaining before midnight.
                            TimeSpan availableUntilEod = Calculator.MinTimeSpan(timeAvailable, report.UntilMidnight);
                            // The warning appears only when a limited day's remaining time falls
                            // short of both midnight and the unused limit. Example: 90 unused, 180
                            // until midnight, 60 left today, so availableUntilEod is 90, which
                            // exceeds 60, and the warning shows.
                            if (report[0].DayDuration != DurationLimit.Unlimited
                                && report.LeftToday < report.UntilMidnight
                                && availableUntilEod > report.LeftToday)
                            {
                                panel.Controls.Add(FlaggedNote(Properties.Resources.TodayCanNotUseAllTime,
                                    NoteSeverity.Warning));
                            }

                            panel.ResumeLayout();
                            // The panel goes in the Date column of the summary row and is then
                            // stretched across every column of the table.
                            calendar.Controls.Add(panel, (int)column, row);
                            calendar.SetColumnSpan(panel, calendar.ColumnCount);
                            // Mono's table leaves a wide span out of its column widths: the notes
                            // keep their own width, one line each, in place of wrapping out of view.
                            panel.MinimumSize = panel.PreferredSize;
                            break;

                        case CellType.None:
                            break;
                    }
                }
            }

            calendar.ResumeLayout();
        }

        /// <summary>
        /// Sender is the date link. Its Tag holds the ReportRow assigned in Draw.
        /// </summary>
        private void DateLink_Click(object sender, EventArgs e)
        {
            LinkLabel cell = (LinkLabel)sender;
            ReportRow row = (ReportRow)cell.Tag;

            // The menu is rebuilt before it is shown, so it always reflects this row. Showing it
            // raises Opened, which highlights the link.
            PopulateDateContextMenu(menu, row, cell);
            // The menu opens directly below the clicked link, aligned to its left edge.
            menu.Show(cell, 0, cell.Height);
        }

        /// <summary>
        /// Builds one summary line: a coloured symbol followed by the note text. Warning and Error
        /// both use red, and only Information uses green.
        /// </summary>
        private FlickerlessFlowLayoutPanel FlaggedNote(string note, NoteSeverity severity)
        {
            FlickerlessFlowLayoutPanel panel = new FlickerlessFlowLayoutPanel()
            {
                FlowDirection = FlowDirection.LeftToRight,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WrapContents = false,
            };

            Label icon = new Label() { Text = char.ConvertFromUtf32(0x25CF), AutoSize = true };
            icon.BackColor = Color.White;
            icon.ForeColor = severity == NoteSeverity.Information ? Color.Green : Color.Red;
            // The font size is read from this.Parent, so the control must already be placed in a
            // parent when Draw builds the summary.
            icon.Font = new Font(FontMapper.Current.DefaultFontAppearance.Name, this.Parent.Font.Size);
            // The Font made here belongs to this icon and is disposed with the label.
            icon.Disposed += delegate { icon.Font.Dispose(); };
            Label text = new Label() { Text = note, AutoSize = true };
            // The left margin indents each note under the summary row.
            panel.Margin = new Padding(20, 2, 2, 2);

            panel.SuspendLayout();

            panel.Controls.Add(icon);
            panel.Controls.Add(text);
            panel.ResumeLayout();
            
            return panel;
        }

        private void PopulateDateContextMenu(ContextMenuStrip menu, ReportRow row, LinkLabel link)
        {
            // Items from the previous click are cleared before building. Tag points at the link so
            // Menu_Opened and Menu_Closed restyle the right cell.
            menu.Items.Clear();
            menu.Tag = link;
            // UTC time is passed to TimeLeftMenu for the rest-of-today choices.
            DateTime now = DateTime.UtcNow;

            ToolStripMenuItem item = new ToolStripMenuItem()
            {
                Text = Properties.Resources.MenuAllowUnlimitedTime,
                Tag = new CalendarReportClickEventArgs()
                {
                    Account = row.Report.Account,
                    Date = row.Date,
                    Duration = null
                }
            };
            // Each handler reads its args from the sender's Tag rather than from the item
            // variable. item is reused for later entries, so capturing it would make every handler
            // act on the last one.
            item.Click += delegate(object sender, EventArgs e)
            {
                ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                OnClickUnlimited(clickArgs);
            };

            menu.Items.Add(item);

            item = new ToolStripMenuItem()
            {
                Text = Properties.Resources.MenuBlockAllUse,
                Tag = new CalendarReportClickEventArgs()
                {
                    Account = row.Report.Account,
                    Date = row.Date,
                    Duration = new DurationLimit(0)
                }
            };
            item.Click += delegate(object sender, EventArgs e)
            {
                ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                OnClickDuration(clickArgs);
            };
            menu.Items.Add(item);

            menu.Items.Add(new ToolStripSeparator());

            // A row counts as today when its Date equals the first report row's Date. Only that
            // row gets the rest-of-today submenu.
            bool isToday = row.Date == row.Report[0].Date;
            ToolStripMenuItem setTimeItem = new ToolStripMenuItem()
            {
                Text = isToday
                    ? Properties.Resources.MenuSetTimeAllowedToday
                    : Properties.Resources.MenuSetTimeAllowed
            };
            menu.Items.Add(setTimeItem);
            ToolStripMenuItem restOfTodayItem = null;
            if (isToday)
            {
                restOfTodayItem = new ToolStripMenuItem() { Text = Properties.Resources.MenuSetTimeAllowedRestOfToday };
                menu.Items.Add(restOfTodayItem);
            }

            // The add-minutes entries are built only for limited days.
            int dayMinutes = row.DayDuration.TotalMinutes;
            if (!row.DayDuration.IsUnlimited)
            {
                foreach (int additive in new int[] { 2, 5, 10, 15, 20, 30, 45, 60 })
                {
                    int total = additive + dayMinutes;
                    // Each total is capped at DurationLimit.MinutesInDay, so adding to a day
                    // already near that cap yields the cap itself.
                    if (total > DurationLimit.MinutesInDay)
                        total = DurationLimit.MinutesInDay;
                    item = new ToolStripMenuItem()
                    {
                        Text = string.Format(Properties.Resources.MenuAddXMinutes,
                            fmt.Format(TimeSpan.FromMinutes(additive))),
                        Tag = new CalendarReportClickEventArgs()
                        {
                            Account = row.Report.Account,
                            Date = row.Date,
                            Duration = new DurationLimit(total)
                        }
                    };
                    item.Click += delegate(object sender, EventArgs e)
                    {
                        ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                        CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                        OnClickDuration(clickArgs);
                    };
                    menu.Items.Add(item);
                }
            }

            // TakeAwayMenu decides which reductions apply to the current limit. When it returns
            // none, no "remove time" entry is added.
            var takeAways = new List<CalendarReportAdjustment>(
                CalendarReportData.TakeAwayMenu(
                    row.DayDuration,
                    new int[] { 5, 10, 15, 20, 30, 45, 60, 75, 90, 105, 120, 150, 180 }));
            if (takeAways.Count > 0)
            {
                item = new ToolStripMenuItem() { Text = Properties.Resources.MenuRemoveTime };
                menu.Items.Add(item);
                foreach (CalendarReportAdjustment adjustment in takeAways)
                {
                    ToolStripMenuItem submenu = new ToolStripMenuItem()
                    {
                        Text = fmt.Format(TimeSpan.FromMinutes(adjustment.Delta)),
                        Tag = new CalendarReportClickEventArgs()
                        {
                            Account = row.Report.Account,
                            Date = row.Date,
                            Duration = adjustment.Limit
                        }
                    };
                    submenu.Click += delegate(object sender, EventArgs e)
                    {
                        ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                        CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                        OnClickDuration(clickArgs);
                    };
                    item.DropDownItems.Add(submenu);
                }
            }

            menu.Items.Add(new ToolStripSeparator());

            // The current minutes are inserted into a copy of the defaults, so the current value
            // always appears and can be checked. Example: 25 minutes lands between 20 and 30.
            List<int> durations = new List<int>(DailyLimitDefault);
            if (!durations.Contains(dayMinutes))
            {
                durations.Add(dayMinutes);
                durations.Sort();
            }
            foreach (int minutes in durations)
            {
                ToolStripMenuItem durationItem = new ToolStripMenuItem()
                {
                    Text = (minutes == DurationLimit.MinutesInDay)
                        ? Properties.Resources.MenuDurationUnlimited
                        : ((minutes == 0)
                            ? Properties.Resources.MenuDurationZero
                            : fmt.Format(TimeSpan.FromMinutes(minutes))),
                    Checked = (minutes == dayMinutes),
                    Tag = new CalendarReportClickEventArgs()
                    {
                        Account = row.Report.Account,
                        Date = row.Date,
                        Duration = new DurationLimit(minutes)
                    }
                };
                // The checked entry is the current limit and gets no handler, so choosing it
                // raises nothing.
                if (!durationItem.Checked)
                {
                    durationItem.Click += delegate(object sender, EventArgs e)
                    {
                        ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                        CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                        OnClickDuration(clickArgs);
                    };
                }
                setTimeItem.DropDownItems.Add(durationItem);
            }

            if (restOfTodayItem != null)
            {
                // The rest-of-today choices come from TimeLeftMenu, based on today's usage and
                // current limit. Each Delta is the time left and each Limit is the day limit that
                // would give it.
                foreach (CalendarReportAdjustment adjustment in CalendarReportData.TimeLeftMenu(
                    now,
                    row.Report.UsedToday,
                    row.DayDuration,
                    DailyLimitDefault))
                {
                    ToolStripMenuItem durationItem = new ToolStripMenuItem()
                    {
                        Text = (adjustment.Delta == 0)
                            ? Properties.Resources.MenuDurationZero
                            : ((adjustment.Limit.IsUnlimited)
                                ? Properties.Resources.MenuDurationUnlimited
                                : fmt.Format(TimeSpan.FromMinutes(adjustment.Delta))),
                        Checked = adjustment.IsSelected,
                        Tag = new CalendarReportClickEventArgs()
                        {
                            Account = row.Report.Account,
                            Date = row.Date,
                            Duration = adjustment.Limit
                        }
                    };
                    if (!durationItem.Checked)
                    {
                        durationItem.Click += delegate(object sender, EventArgs e)
                        {
                            ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                            CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                            OnClickDuration(clickArgs);
                        };
                    }
                    restOfTodayItem.DropDownItems.Add(durationItem);
                }
            }

            // A revert item appears only for days with a one-day override. Its label names the day
            // of week of the row's local date.
            if (row.IsOneDayOverride)
            {
                ToolStripMenuItem revert = new ToolStripMenuItem()
                {
                    Text = string.Format(Properties.Resources.MenuRevertToTypicalDayOfWeek,
                        CultureInfo.CurrentUICulture.DateTimeFormat.GetDayName(row.Date.StartLocal.DayOfWeek)),
                    Tag = new CalendarReportClickEventArgs()
                    {
                        Account = row.Report.Account,
                        Date = row.Date,
                        Duration = null
                    }
                };
                revert.Click += delegate(object sender, EventArgs e)
                {
                    ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                    CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                    OnClickRevertToTypical(clickArgs);
                };

                menu.Items.Add(revert);
                menu.Items.Add(new ToolStripSeparator());
            }

            // This item is always last and raises ClickDate with a null Duration.
            ToolStripMenuItem tasks = new ToolStripMenuItem()
            {
                Text = Properties.Resources.MenuMoreOptions,
                Tag = new CalendarReportClickEventArgs()
                {
                    Account = row.Report.Account,
                    Date = row.Date,
                    Duration = null
                }
            };
            tasks.Click += delegate(object sender, EventArgs e)
            {
                ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                CalendarReportClickEventArgs clickArgs = (CalendarReportClickEventArgs)clickedItem.Tag;
                OnClickDate(clickArgs);
            };
            menu.Items.Add(tasks);
        }

        #endregion

        /// <summary>
        /// The kind of content placed in a table cell, as chosen by GetCellContent.
        /// </summary>
        private enum CellType
        {
            None,
            Header,
            Date,
            DurationLimit,
            WeeklyLimit,
            SessionLimit,
            HourLimit,
            TodaySummary,
        }

        private enum NoteSeverity
        {
            Information,
            Warning,
            Error
        }

        /// <summary>
        /// Values double as table column indexes through (int)column, so their order is the
        /// left-to-right order of the table.
        /// </summary>
        private enum ReportColumn
        {
            Date,
            DayLimit,
            Hours,
            SessionLimit,
            WeekLimit
        }

        /// <summary>
        /// Row 1 is today (data index 0). Row 2 holds the summary, so row n from 3 on maps to n-2,
        /// e.g. row 3 maps to index 1.
        /// </summary>
        private int DataRowIndexFromTableRowIndex(int tableRowIndex)
        {
            if (tableRowIndex == 1)
                return 0;
            return tableRowIndex - 2;
        }

        /// <summary>
        /// Picks a cell's content from its row and column alone. The header row, the summary row
        /// and the trailing extra row are handled before the per-day columns.
        /// </summary>
        private static CellType GetCellContent(ReportColumn column, int rowIndex, int dayCount,
            bool showSessionLimitColumn, bool showWeekLimitColumn)
        {
            if (rowIndex == 0)
            {
                switch (column)
                {
                    case ReportColumn.Date:
                    case ReportColumn.DayLimit:
                    case ReportColumn.Hours:
                        return CellType.Header;
                    case ReportColumn.SessionLimit:
                        // Optional columns get a header only when shown. Otherwise the header cell
                        // is left empty.
                        return (showSessionLimitColumn ? CellType.Header : CellType.None);
                    case ReportColumn.WeekLimit:
                        return (showWeekLimitColumn ? CellType.Header : CellType.None);
                    default:
                        throw new ArgumentOutOfRangeException("column");
                }
            }
            // Only the Date cell of the summary row gets content. Draw spans it across all
            // columns.
            if (rowIndex == TodaySummaryRow)
            {
                if (column == ReportColumn.Date)
                    return CellType.TodaySummary;
                return CellType.None;
            }
            // This row index exists only when Draw adds the extra trailing row, and it stays
            // empty.
            if (rowIndex == dayCount + TodaySummaryRow)
                return CellType.None;
            switch (column)
            {
                case ReportColumn.Date:
                    return CellType.Date;
                case ReportColumn.DayLimit:
                    return CellType.DurationLimit;
                case ReportColumn.Hours:
                    return CellType.HourLimit;
                case ReportColumn.SessionLimit:
                    return (showSessionLimitColumn ? CellType.SessionLimit : CellType.None);
                case ReportColumn.WeekLimit:
                    return (showWeekLimitColumn ? CellType.WeeklyLimit : CellType.None);
                default:
                    throw new ArgumentOutOfRangeException("column");
            }
        }

        #region Drawing
        //=====================================================================

        private void Calendar_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // The header row gets a filled background behind its labels.
            if (e.Row == HeaderRow)
                e.Graphics.FillRectangle(Brushes.Gainsboro, e.CellBounds);

            // Each row gets a bottom divider except row 1, so today runs straight into its summary
            // beneath, and the last row. Example: with 9 rows, dividers fall under rows 0, 2 and 3
            // to 7.
            if (e.Row != 1 && e.Row != calendar.RowCount - 1)
            {
                e.Graphics.DrawLine(Pens.Gainsboro,
                    e.CellBounds.Left, e.CellBounds.Bottom, e.CellBounds.Right, e.CellBounds.Bottom);
            }
        }

        /// <summary>
        /// Text is a placeholder that callers always overwrite. The transparent background lets the
        /// header fill show through.
        /// </summary>
        private Label StandardLabel()
        {
            return new Label()
            {
                Padding = CellPadding,
                Margin = CellMargin,
                AutoSize = true,
                Text = "Default",
                BackColor = Color.Transparent
            };
        }

        /// <summary>
        /// The link starts in the normal colours that Menu_Closed restores.
        /// </summary>
        private DelimitedLinkLabel StandardLinkLabel()
        {
            return new DelimitedLinkLabel()
            {
                Padding = CellPadding,
                Margin = CellMargin,
                AutoSize = true,
                ForeColor = LinkForeground,
                BackColor = LinkBackground,
                Text = "Default",
                LinkBehavior = LinkBehavior.HoverUnderline
            };
        }

        #endregion
    }
}

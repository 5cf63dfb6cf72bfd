/*
 * Draws a usage history as two stacked ZedGraph bar panes: total time per day or week, and a
 * per-hour breakdown shaded by minutes used. InitializeChartStructure styles the panes once in the
 * constructor, and DrawChart(UsageLog, DateTime, DayOfWeek) stores its inputs and calls the
 * private DrawChart. That method rebuilds the curves, scales and label converters from the stored
 * state. The checkbox and radio handlers redraw from the same stored fields, and the ZedGraph
 * format and tooltip callbacks read the converter fields that the last redraw assigned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.ClientCommon.Properties;
using ZedGraph;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public partial class HistoryChart : UserControl
    {
        /// <summary>
        /// The weekly or daily colour is used for the bar fills, the darkest end of the hourly
        /// gradient, and the empty-chart note.
        /// </summary>
        private readonly Color weeklyChartColor = Color.FromArgb(0xFF, 0x80, 0x64, 0xA2);
        private readonly Color dailyChartColor = Color.FromArgb(0xFF, 0x4F, 0x81, 0xBD);

        /// <summary>
        /// One formatter shared by every duration converter built in DrawChart.
        /// </summary>
        private TimeSpanFormatter formatter = new TimeSpanFormatter() { RemoveSecondsIfMoreThan = TimeSpan.Zero, ConvertDaysToHours = true };
        private UsageLog usageLog;
        private DayOfWeek weekStartsOn;
        private DateTime now;
        /// <summary>
        /// The three converters start as empty-string stubs and are replaced on each redraw; the
        /// axis and tooltip callbacks always call the current one.
        /// </summary>
        private Converter<TimeSpan, string> durationFormatter;
        private Converter<TimeSpan, string> durationAxisLabel;
        private Converter<DateTime, string> dateAxisLabel;
        private GraphPane periodTotalPane;
        private GraphPane hourlyTotalPane;
        private TextObj emptyGraphNote;

        /// <summary>
        /// The note is found by reference to this object, so it can be removed from the master
        /// pane's object list without touching other objects.
        /// </summary>
        private object emptyGraphNoteTag = new object();

        /// <summary>
        /// Every field gets a value here, so a checkbox or radio event that redraws before the
        /// public DrawChart is called still has a log, a time and converters to work with.
        /// </summary>
        public HistoryChart()
        {
            InitializeComponent();

            now = DateTime.UtcNow;
            weekStartsOn = DayOfWeek.Monday;
            usageLog = new UsageLog(new SecurityIdSerializable("S-1-5-21-1548529255-1037734738-991635700-500"));
            durationFormatter = t => string.Empty;
            dateAxisLabel = d => string.Empty;
            durationAxisLabel = t => string.Empty;

            InitializeChartStructure();
        }

        /// <summary>
        /// Stores the inputs because later redraws from the checkboxes and radios reuse them, then
        /// redraws at once.
        /// </summary>
        public void DrawChart(UsageLog usageLog, DateTime now, DayOfWeek weekStartsOn)
        {
            this.usageLog = usageLog;
            this.now = now;
            this.weekStartsOn = weekStartsOn;

            DrawChart();
        }

        /// <summary>
        /// One-time styling of both panes; DrawChart changes only pane membership, scales, titles
        /// and curves, so settings made here persist across redraws.
        /// </summary>
        private void InitializeChartStructure()
        {
            zed.IsEnableZoom = false;
            zed.ContextMenuStrip = null;

            periodTotalPane = new GraphPane();
            hourlyTotalPane = new GraphPane();
            // Removes any pane the master pane already holds, so it contains only the two panes
            // created above.
            zed.MasterPane.PaneList.Clear();
            zed.MasterPane.Add(hourlyTotalPane);
            zed.MasterPane.Add(periodTotalPane);

            // Both panes share one scale factor, so their fonts come out at the same size in the
            // column layout.
            zed.MasterPane.IsCommonScaleFactor = true;
            zed.MasterPane.Border.IsVisible = false;

            FontAppearance defaultFont = FontMapper.Current.DefaultFontAppearance;

            // Common settings
            foreach (GraphPane pane in new[] { periodTotalPane, hourlyTotalPane })
            {
                pane.IsFontsScaled = false;
                pane.Border.IsVisible = false;
                pane.Legend.IsVisible = false;
                pane.Title.IsVisible = true;
                pane.Title.FontSpec = new FontSpec(defaultFont.Name, defaultFont.SizeInPoints * FontScaleFactor(periodTotalPane), ForeColor, true, false, false);
                pane.Title.FontSpec.Border.IsVisible = false;
                pane.XAxis.Title.Text = string.Empty;
                pane.YAxis.Title.Text = string.Empty;
                pane.Chart.Border.IsVisible = false;
                pane.BarSettings.MinClusterGap = 0.2f;
                // Both panes reserve the same minimum width for the Y axis, so their plot areas
                // line up vertically in the single column.
                pane.YAxis.MinSpace = 100;

                pane.Margin.Left = 0;
                pane.Margin.Right = 0;
                // With ordinal dates each bar sits at position 1..N whatever the gaps between
                // dates; the label text comes from DateAxisLabelFormatting, which maps the
                // position back to the point's date.
                pane.XAxis.Type = AxisType.DateAsOrdinal;
                pane.XAxis.ScaleFormatEvent += DateAxisLabelFormatting;
                pane.XAxis.Scale.FontSpec = new FontSpec(defaultFont.Name, defaultFont.SizeInPoints * FontScaleFactor(pane), ForeColor, false, false, false);
                pane.XAxis.Scale.FontSpec.Border.Width = 2;
                pane.XAxis.Scale.FontSpec.Border.IsVisible = false;
                pane.XAxis.Scale.FontSpec.Angle = 0F;
                pane.XAxis.Scale.Align = AlignP.Inside;
                pane.XAxis.Scale.MinGrace = 0;
                pane.XAxis.Scale.MaxGrace = 0;
                // Automatic stepping is off so the step that DrawChart sets (1 for weeks, 5 for
                // days) controls which bars get a label.
                pane.XAxis.Scale.MajorStepAuto = false;
                pane.XAxis.IsAxisSegmentVisible = false;
                pane.XAxis.MajorTic.IsAllTics = false;
                pane.XAxis.MajorTic.IsOutside = true;
                pane.XAxis.MajorTic.Color = Color.LightGray;
                pane.XAxis.MinorTic.IsAllTics = false;
            }

            // Tooltips on hover are built by ToolTipFormatting instead of ZedGraph's default value
            // text.
            zed.PointValueEvent += ToolTipFormatting;
            zed.IsShowPointValues = true;

            // Period total pane: a simple vertical comparison of daily/weekly usage
            periodTotalPane.YAxis.Type = AxisType.Linear;
            periodTotalPane.YAxis.Scale.FontSpec = new FontSpec(defaultFont.Name, defaultFont.SizeInPoints * FontScaleFactor(periodTotalPane), ForeColor, false, false, false);
            periodTotalPane.YAxis.ScaleFormatEvent += DurationAxisLabelFormatting;
            periodTotalPane.YAxis.Scale.FontSpec.Angle = 90;
            periodTotalPane.YAxis.Scale.Align = AlignP.Inside;
            periodTotalPane.YAxis.Scale.FontSpec.Border.IsVisible = false;
            periodTotalPane.YAxis.IsAxisSegmentVisible = false;
            periodTotalPane.YAxis.MajorGrid.IsVisible = true;
            periodTotalPane.YAxis.MajorGrid.IsZeroLine = false;
            periodTotalPane.YAxis.MajorGrid.Color = Color.LightGray;
            periodTotalPane.YAxis.MajorGrid.DashOn = 1;
            periodTotalPane.YAxis.MajorGrid.DashOff = 0;
            periodTotalPane.YAxis.MinorGrid.IsVisible = true;
            periodTotalPane.YAxis.MinorGrid.Color = Color.FromArgb(220, 220, 220);
            periodTotalPane.YAxis.MinorGrid.DashOn = 1;
            periodTotalPane.YAxis.MinorGrid.DashOff = 2;
            periodTotalPane.YAxis.MajorTic.IsAllTics = false;
            periodTotalPane.YAxis.MinorTic.IsAllTics = false;

            // Hourly total pane: a stacked bar chart indicating hours of the day and duration
            hourlyTotalPane.YAxis.Type = AxisType.Linear;
            hourlyTotalPane.YAxis.Scale.FontSpec = new FontSpec(defaultFont.Name, defaultFont.SizeInPoints * FontScaleFactor(periodTotalPane), ForeColor, false, false, false);
            hourlyTotalPane.YAxis.ScaleFormatEvent += HourAxisLabelFormatting;
            hourlyTotalPane.YAxis.Scale.FontSpec.Angle = 90;
            hourlyTotalPane.YAxis.Scale.Align = AlignP.Inside;
            hourlyTotalPane.YAxis.Scale.FontSpec.Border.IsVisible = false;
            hourlyTotalPane.YAxis.IsAxisSegmentVisible = false;
            hourlyTotalPane.YAxis.MajorGrid.IsVisible = false;
            hourlyTotalPane.YAxis.Scale.MajorStep = 6;
            hourlyTotalPane.YAxis.MinorGrid.IsVisible = false;
            hourlyTotalPane.YAxis.MajorTic.IsAllTics = false;
            hourlyTotalPane.YAxis.MinorTic.IsAllTics = false;

            // Placed at the centre of the pane by fraction coordinates; it is added to the master
            // pane only by DrawChart, when the data is nearly empty.
            emptyGraphNote = new TextObj(Resources.ChartEmpty, 0.5, 0.5);
            emptyGraphNote.Location.CoordinateFrame = CoordType.PaneFraction;
            emptyGraphNote.FontSpec.FontColor = Color.FromArgb(0xFF, 0xAF, 0xAF, 0xAF);
            emptyGraphNote.FontSpec.Family = defaultFont.Name;
            emptyGraphNote.FontSpec.Border.IsVisible = false;
            emptyGraphNote.FontSpec.Angle = 30;
            emptyGraphNote.FontSpec.Size = 20;
            emptyGraphNote.FontSpec.Fill.IsVisible = false;
            emptyGraphNote.Location.AlignH = AlignH.Center;
            emptyGraphNote.Location.AlignV = AlignV.Center;
            emptyGraphNote.ZOrder = ZOrder.A_InFront;
            emptyGraphNote.FontSpec.Fill = new Fill(Color.White);
            emptyGraphNote.Tag = emptyGraphNoteTag;
            emptyGraphNote.IsVisible = true;
            // SetLayout needs a Graphics to measure with, so one is created and disposed around
            // the call.
            using (Graphics g = CreateGraphics())
            {
                zed.MasterPane.SetLayout(g, PaneLayout.SingleColumn);
            }
            zed.AxisChange();
        }

        /// <summary>
        /// These read the controls' state at each call, so one redraw can see a different period or
        /// pane selection than the previous one.
        /// </summary>
        private bool IsWeekly { get { return weeksRadio.Checked; } }
        private bool IsClipped { get { return false; } }
        private bool ShowHourlySummary { get { return hoursOfDayCheckBox.Checked; } }
        private bool ShowTotalTime { get { return totalTimeCheckBox.Checked; } }

        /// <summary>
        /// An exact midnight or noon becomes the resource text; any other time uses the current
        /// culture's short time string.
        /// </summary>
        private string FormatTime(DateTime value)
        {
            if (value.TimeOfDay == TimeSpan.Zero)
            {
                return Resources.Midnight;
            }

            if (value.TimeOfDay == TimeSpan.FromHours(12))
            {
                return Resources.Noon;
            }

            return value.ToShortTimeString();
        }

        /// <summary>
        /// Y values here are hours of the day: 0 and 24 both read as midnight and 12 as noon; for
        /// example 6 becomes a 06:00 DateTime and then its short time string.
        /// </summary>
        private string HourAxisLabelFormatting(GraphPane pane, Axis axis, double val, int index)
        {
            if (val == 0 || val == 24d) { return Resources.Midnight; }
            if (val == 12d) { return Resources.Noon; }

            DateTime time = new DateTime(2000, 1, 1, (int)val, 0, 0);
            return FormatTime(time);
        }

        /// <summary>
        /// Rebuilds the whole chart from the stored log, time and week start plus the current
        /// checkbox and radio state.
        /// </summary>
        private void DrawChart()
        {
            // Weekly totals take the week start and the value 11, daily totals the value 31; each
            // entry gives a period Start, a Total and a 24-slot ByHour breakdown.
            UsageHistoryTotals totals = IsWeekly
                ? new UsageHistoryTotals(usageLog, now, weekStartsOn, 11)
                : new UsageHistoryTotals(usageLog, now, 31);

            // Only the ticked panes are re-added, total first and hourly below; the handlers keep
            // at least one box ticked, so the list is not left empty.
            zed.MasterPane.PaneList.Clear();
            if (ShowTotalTime)
            {
                zed.MasterPane.Add(periodTotalPane);
                periodTotalPane.XAxis.IsVisible = true;
            }
            if (ShowHourlySummary)
            {
                zed.MasterPane.Add(hourlyTotalPane);
                hourlyTotalPane.XAxis.IsVisible = true;
            }
            using (Graphics g = CreateGraphics())
            {
                zed.MasterPane.SetLayout(g, PaneLayout.SingleColumn);
            }

            // A step of 1 labels every weekly bar, and a step of 5 labels every fifth daily bar.
            periodTotalPane.XAxis.Scale.MajorStep = IsWeekly ? 1 : 5;
            hourlyTotalPane.XAxis.Scale.MajorStep = IsWeekly ? 1 : 5;
            // Dates that fall in the current week or day show the resource text; others show day
            // and short month, for example "5 Mar".
            dateAxisLabel = IsWeekly
                ? when =>
                {
                    DateTime utcTime = when.ToUniversalTime();
                    TimeRange thisWeek = TimeRange.WeekOf(now.ToLocalTime(), weekStartsOn);
                    if (utcTime >= thisWeek.Start && utcTime < thisWeek.End)
                    {
                        return Resources.ThisWeek;
                    }
                    return when.ToString("d MMM");
                }
                : new Converter<DateTime, string>(when =>
                {
                    DateTime utcTime = when.ToUniversalTime();
                    TimeRange today = TimeRange.DayOf(now.ToLocalTime());
                    if (utcTime >= today.Start && utcTime < today.End)
                    {
                        return Resources.Today;
                    }
                    return when.ToString("d MMM");
                });

            // Zero or negative durations show the formatter's zero-minutes text instead of
            // formatting the value.
            durationFormatter = t => t > TimeSpan.Zero ? formatter.Format(t) : formatter.ZeroMinutes();

            periodTotalPane.Title.Text = IsWeekly ? Resources.ChartTitleWeeklyUsage : Resources.ChartTitleDailyUsage;
            hourlyTotalPane.Title.Text = Resources.ChartTitleHoursOfTheDay;

            var xVals = new List<double>();
            var yVals = new List<double>();
            foreach (var kvp in totals)
            {
                xVals.Add(new XDate(kvp.Key.Start));
                yVals.Add(kvp.Value.Total.TotalMinutes);
            }

            TimeSpan clippedMax = IsClipped ? TimeSpan.FromHours(IsWeekly ? 30 : 6) : TimeSpan.MaxValue;
            TimeSpan axisFloor = TimeSpan.FromHours(IsWeekly ? 8 : 4);
            // Rounds the peak period up to a whole hour before it is compared with the floor.
            TimeSpan maxUsageRounded = TimeSpanFormatter.RoundUp(totals.MaxUsageInAnyPeriod, TimeSpan.FromHours(1));
            // IsClipped is false, so clippedMax is MaxValue and has no effect. The axis is the
            // rounded peak, but never below the floor. For example, a daily peak rounded to 3h
            // gives a 4h axis (240 minutes); a weekly peak rounded to 10h gives 600 minutes.
            TimeSpan axisMax = Calculator.MaxTimeSpan(Calculator.MinTimeSpan(maxUsageRounded, clippedMax), axisFloor);
            periodTotalPane.YAxis.Scale.Max = axisMax.TotalMinutes;
            // Weekly grid lines fall every 2 hours with minor lines hourly; daily ones every hour
            // with minor lines at half hours (values are in minutes).
            periodTotalPane.YAxis.Scale.MajorStep = IsWeekly ? 120 : 60;
            periodTotalPane.YAxis.Scale.MinorStep = IsWeekly ? 60 : 30;
            // A label at or above axisMax gets a ">=" prefix, so on a 4h daily axis the 240-minute
            // label reads ">=" plus 4h formatted; a zero label reads as hours for weeks and
            // minutes for days.
            durationAxisLabel = IsWeekly
                ? new Converter<TimeSpan, string>(t => t > TimeSpan.Zero ? t < axisMax ? formatter.Format(t) : string.Format(">={0}", formatter.Format(axisMax)) : formatter.ZeroHours())
                : t => t > TimeSpan.Zero ? t < axisMax ? formatter.Format(t) : string.Format(">={0}", formatter.Format(axisMax)) : formatter.ZeroMinutes();

            periodTotalPane.CurveList.Clear();
            // The red passed here is replaced at once by the period fill colour.
            var bar = periodTotalPane.AddBar("Usage", xVals.ToArray(), yVals.ToArray(), System.Drawing.Color.Red);
            bar.Bar.Fill = new Fill(IsWeekly ? weeklyChartColor : dailyChartColor);
            bar.Bar.Border = new Border(false, Color.Black, 1);

            // Stacking puts the 24 hour curves on top of each other, hour 0 at the bottom.
            hourlyTotalPane.BarSettings.Type = BarType.Stack;

            hourlyTotalPane.CurveList.Clear();
            hourlyTotalPane.YAxis.Scale.Max = 24;
            hourlyTotalPane.YAxis.Scale.MajorStep = 1;
            hourlyTotalPane.YAxis.Scale.MinorStep = 1;

            // Each hour gets its own curve, and every point has height 1, so hour h fills the band
            // from h to h+1 on the 24-unit axis; the minutes used go in Z, which drives the colour
            // and not the height.
            for (int h = 0; h < 24; h++)
            {
                var points = new PointPairList();
                foreach (var kvp in totals)
                {
                    points.Add(new PointPair(new XDate(kvp.Key.Start), 1, kvp.Value.ByHour[h].TotalMinutes));
                }
                var hourBar = hourlyTotalPane.AddBar("Hours of Day", points, System.Drawing.Color.Black);
                // ToolTipFormatting reads this tag back to know which hour a hovered segment is.
                hourBar.Tag = h;
                hourBar.Bar.Border = new Border(false, Color.Black, 1);
                hourBar.Bar.Fill = new Fill(Color.White, IsWeekly ? weeklyChartColor : dailyChartColor);
                // Colour runs from white at 0 minutes to the period colour at RangeMax: 60 for a
                // day and 420 (60 × 7) for a week; for example 30 minutes in one day's hour is
                // shaded halfway.
                hourBar.Bar.Fill.Type = FillType.GradientByZ;
                hourBar.Bar.Fill.SecondaryValueGradientColor = Color.Empty;
                hourBar.Bar.Fill.RangeMin = 0;
                hourBar.Bar.Fill.RangeMax = 60 * (IsWeekly ? 7 : 1);
            }

            // Always removed first, so redraws never stack copies of the note; it comes back only
            // while the peak stays under 1 minute per day or 7 per week.
            zed.MasterPane.GraphObjList.RemoveAll(i => i.Tag == emptyGraphNoteTag);
            if (totals.MaxUsageInAnyPeriod < TimeSpan.FromMinutes(IsWeekly ? 7 : 1))
            {
                emptyGraphNote.FontSpec.FontColor = IsWeekly ? weeklyChartColor : dailyChartColor;
                zed.MasterPane.GraphObjList.Add(emptyGraphNote);
            }

            // Scales are recalculated before Refresh repaints, so the new maxima and steps take
            // effect.
            zed.AxisChange();
            zed.Refresh();
        }

        /// <summary>
        /// Period-pane Y values are minutes, and they are turned back into a TimeSpan for the
        /// converter.
        /// </summary>
        private string DurationAxisLabelFormatting(GraphPane pane, Axis axis, double val, int index)
        {
            var t = TimeSpan.FromMinutes(val);
            return durationAxisLabel(t);
        }

        private string DateAxisLabelFormatting(GraphPane pane, Axis axis, double val, int index)
        {
            // With no curves, or with a tick outside the scale, the label is empty; this guards
            // the point lookup below.
            bool haveData = pane.CurveList.Count > 0;
            bool withinChartBounds = val >= axis.Scale.Min && val <= axis.Scale.Max;

            if (haveData && withinChartBounds)
            {
                var graphedValues = pane.CurveList[0].Points;
                // Ordinal positions start at 1, so position val maps to point index val − 1 in the
                // first curve.
                var date = new XDate(graphedValues[(int)(val - 1)].X);
                var localDate = date.DateTime.ToLocalTime();
                return dateAxisLabel(localDate);
            }

            return string.Empty;
        }

        /// <summary>
        /// Period-pane tips show the total minutes (Y) and the date; hourly tips show Z minutes,
        /// truncated to whole minutes, with the hour span taken from the curve tag.
        /// </summary>
        private string ToolTipFormatting(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            var date = new XDate(curve[iPt].X);
            var localDate = date.DateTime.ToLocalTime();

            if (pane == periodTotalPane)
            {
                return string.Format("{0}\r\n{1}", durationFormatter(TimeSpan.FromMinutes(curve[iPt].Y)), dateAxisLabel(localDate));
            }

            var duration = TimeSpan.FromMinutes((int)curve[iPt].Z);
            var hour = (int)curve.Tag;

            // For hour 23 the end rolls past midnight and prints as the midnight text; for hour 11
            // the end is 12:00 and prints as noon.
            var fromPeriod = new DateTime(2000, 1, 1, hour, 0, 0);
            var toPeriod = fromPeriod.AddHours(1);

            return string.Format("{0}\r\n{1} - {2}\r\n{3}", durationFormatter(duration), FormatTime(fromPeriod), FormatTime(toPeriod), dateAxisLabel(localDate));
        }

        /// <summary>
        /// Returns the ratio of the scaled font's Size to its size in points; callers multiply a
        /// point size by it.
        /// </summary>
        private float FontScaleFactor(GraphPane pane)
        {
            float scaleFactor = pane.CalcScaleFactor();
            var font = pane.XAxis.Scale.FontSpec.GetFont(scaleFactor);
            return font.Size / font.SizeInPoints;
        }

        /// <summary>
        /// If this untick would leave both boxes clear, the other box is ticked instead; its own
        /// handler then redraws, so this one returns to avoid drawing twice.
        /// </summary>
        private void totalTimeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!totalTimeCheckBox.Checked && !hoursOfDayCheckBox.Checked)
            {
                hoursOfDayCheckBox.Checked = true;
                return;
            }

            DrawChart();
        }

        /// <summary>
        /// Same rule as the total-time handler, with the roles reversed.
        /// </summary>
        private void hoursOfDayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!totalTimeCheckBox.Checked && !hoursOfDayCheckBox.Checked)
            {
                totalTimeCheckBox.Checked = true;
                return;
            }

            DrawChart();
        }

        /// <summary>
        /// Switching between the radios fires CheckedChanged on both, so a change of period redraws
        /// twice.
        /// </summary>
        private void TimePeriod_CheckedChanged(object sender, EventArgs e)
        {
            DrawChart();
        }

    }
}

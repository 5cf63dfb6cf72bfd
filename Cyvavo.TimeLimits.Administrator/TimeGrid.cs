/*
 * Draws and edits a weekly-style schedule: each row has 48 half-hour cells, each Allowed or
 * Blocked in that row's WhenLimit, and the user toggles cells by clicking and dragging. OnPaint
 * does all layout each time. It derives cell sizes from the font height and ExpansionPercentage,
 * places the grid after the optional row titles and duration combos, resizes the control, and then
 * paints outlines, cells, labels, legend and instructions and positions the combos. The mouse
 * handlers turn pixels into cells through gridRegion and hourLength, which only OnPaint sets, so
 * hit testing follows the last paint. A change event from a row's WhenLimit repaints just that
 * cell with a Graphics created on the spot.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Cyvavo.TimeLimits.ClientCommon;

namespace Cyvavo.TimeLimits.Administrator
{
    public class TimeGrid : UserControl
    {
        /// <summary>
        /// Width of the grid pen, and the one-pixel gap counted between neighbouring hour cells in
        /// the layout sums.
        /// </summary>
        const int gridLineWidth = 1;

        /// <summary>
        /// Indexed by Color to get the brush for every fill and text draw; created in
        /// InitializeComponent with the components container.
        /// </summary>
        SolidBrushCollection solidBrushes;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.solidBrushes = new SolidBrushCollection(this.components);
            this.SuspendLayout();
            // 
            // TimeGrid
            // 
            this.Name = "TimeGrid";
            this.ResumeLayout(false);

        }

        Color blockedColor;
        Color allowedColor;
        Color gridColor;
        Color textColor;

        Pen gridPen;
        TimeGridRowCollection rows;

        bool showDurationComboBoxes = false;
        bool showRowTitles = false;

        /// <summary>
        /// The Resized handler is subscribed before Count is set, so a Resized raised by that
        /// assignment already wires up the first row. Setting GridColor here creates gridPen before
        /// any paint.
        /// </summary>
        public TimeGrid()
        {
            this.GridColor = Color.Gray;
            this.TextColor = Color.Black;
            this.BlockedColor = Color.White;
            this.AllowedColor = Color.FromArgb(118, 146, 60);
            this.rows = new TimeGridRowCollection();
            this.rows.Resized += new EventHandler(GridRows_Resized);
            this.rows.Count = 1;

            this.InitializeComponent();
        }

        [Browsable(false)]
        public ITimeGridRowCollection Rows
        {
            get
            {
                return rows;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Both cursors are created together, so Dispose checks only allowCursor before
            // disposing both.
            allowCursor = CursorFactory.Create(Cyvavo.TimeLimits.Administrator.Properties.Resources.PenDraw);
            blockCursor = CursorFactory.Create(Cyvavo.TimeLimits.Administrator.Properties.Resources.PenErase);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            if (disposing && this.gridPen != null)
            {
                this.gridPen.Dispose();
                this.gridPen = null;
            }
            if (disposing && this.allowCursor != null)
            {
                this.allowCursor.Dispose();
                this.blockCursor.Dispose();
            }
            base.Dispose(disposing);
        }

        public Color AllowedColor
        {
            get
            {
                return allowedColor;
            }
            set
            {
                allowedColor = value;
                this.Invalidate();
            }
        }

        public Color BlockedColor
        {
            get
            {
                return blockedColor;
            }
            set
            {
                blockedColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Each assignment disposes the previous pen and builds a new one, so gridPen always
        /// matches gridColor.
        /// </summary>
        public Color GridColor
        {
            get
            {
                return gridColor;
            }
            set
            {
                gridColor = value;
                if (gridPen != null)
                    gridPen.Dispose();
                gridPen = new Pen(value, gridLineWidth);
                this.Invalidate();
            }
        }

        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                this.Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool ShowDurationComboBoxes
        {
            get
            {
                return showDurationComboBoxes;
            }
            set
            {
                showDurationComboBoxes = value;
                this.Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool ShowRowTitles
        {
            get
            {
                return showRowTitles;
            }
            set
            {
                showRowTitles = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Extra cell size as a percent of font height; with Font.Height 16 and 20, a half-hour is
        /// 16/2 + 320/100 = 8 + 3 = 11 pixels wide.
        /// </summary>
        [DefaultValue(20)]
        public int ExpansionPercentage
        {
            get
            {
                return expansionPercentage;
            }
            set
            {
                expansionPercentage = value;
                this.Invalidate();
            }
        }

        public int RowCount
        {
            get
            {
                return this.rows.Count;
            }
            set
            {
                // Changing the count relies on the collection's Resized event to wire each row's
                // handlers and combo.
                this.rows.Count = value;
            }
        }

        /// <summary>
        /// Runs over every row now in the collection: each row's combo is parented to this control,
        /// set to daily-limit usage, reset to 0 minutes and brought to front, and then the whole
        /// control is repainted.
        /// </summary>
        void GridRows_Resized(object sender, EventArgs e)
        {
            foreach (TimeGridRow row in this.rows)
            {
                row.WhenLimit.Changed += new EventHandler<WhenLimitChangedEventArgs>(WhenLimit_Changed);
                row.TitleChanged += new EventHandler(GridRow_TitleChanged);
                row.DurationCombo.Parent = this;
                row.DurationCombo.SetUsage(DurationComboBox.Usage.DailyLimit);
                row.DurationCombo.SelectedMinutes = 0;
                row.DurationCombo.Margin = new Padding(0);
                row.DurationCombo.BringToFront();
            }
            this.Invalidate();
        }

        void GridRow_TitleChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// The sender is the WhenLimit that changed, and IndexOf maps it back to its row; a
        /// WhenLimit not found (-1) is ignored. Only the changed half-hour cell is redrawn.
        /// </summary>
        void WhenLimit_Changed(object sender, WhenLimitChangedEventArgs e)
        {
            int rowIndex = this.rows.IndexOf(sender as WhenLimit);
            if (rowIndex >= 0)
                PaintHalfHourCell(rowIndex, e.HalfHour.Index, null);
        }

        static float LargerOf(float a, float b)
        {
            return a > b ? a : b;
        }

        /// <summary>
        /// Width and height are maximised separately, so the result can combine the width of one
        /// string with the height of another; an empty sequence gives 0 x 0, and Ceiling rounds
        /// fractions up.
        /// </summary>
        static Size LargestText(IEnumerable<string> items, Graphics graphics, Font font)
        {
            SizeF size = new SizeF(0, 0);
            foreach (string text in items)
            {
                SizeF tempSize = graphics.MeasureString(text, font);
                size.Width = LargerOf(tempSize.Width, size.Width);
                size.Height = LargerOf(tempSize.Height, size.Height);
            }
            return Size.Ceiling(size);
        }

        /// <summary>
        /// The result's X is a half-hour index and Y a row index; anything left of or above the
        /// grid gives (-1, -1). With hourLength 22 the pitch is 23. A relative X of 30 gives hour
        /// 1, remainder 7, which is not greater than 11, so the index is 2. A relative X of 38
        /// gives remainder 15 and index 3. A relative Y of 50 gives row 2. The upper bounds are not
        /// checked here.
        /// </summary>
        Point MouseCoordinateToGridCoordinate(Point mouse)
        {
            mouse.Offset(-gridRegion.Left, -gridRegion.Top);
            if (mouse.X < 0 || mouse.Y < 0)
            {
                return new Point(-1, -1);
            }
            else
            {
                int x = mouse.X / (hourLength + 1);
                int remainder = mouse.X % (hourLength + 1);
                int halfHourIndex = x * 2 + (remainder > halfHourLength ? 1 : 0);
                int dayIndex = mouse.Y / (hourLength + 1);

                return new Point(halfHourIndex, dayIndex);
            }
        }

        /// <summary>
        /// 48 is the number of half-hours in a day; rows are bounded by RowCount.
        /// </summary>
        bool IsValidGridCoordinate(Point coordinate)
        {
            return RowCount > 0
                && coordinate.X >= 0
                && coordinate.X < 48
                && coordinate.Y >= 0
                && coordinate.Y < this.RowCount;
        }

        Cursor allowCursor;
        Cursor blockCursor;

        /// <summary>
        /// Anchor cell of the current drag, in grid coordinates.
        /// </summary>
        Point drawStart;
        /// <summary>
        /// Status applied to every cell touched during the drag.
        /// </summary>
        WhenLimitStatus drawColor;
        /// <summary>
        /// True only between a mouse-down on a valid cell and the next mouse-up.
        /// </summary>
        bool drawNow = false;

        /// <summary>
        /// The clicked cell flips to the opposite of its current status, and that status is kept
        /// for the whole drag, so one gesture only sets cells, never toggles them back and forth.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.drawStart = MouseCoordinateToGridCoordinate(e.Location);
            if (IsValidGridCoordinate(this.drawStart))
            {
                this.drawNow = true;
                this.drawColor = this.rows[this.drawStart.Y].WhenLimit[this.drawStart.X] == WhenLimitStatus.Allowed
                    ? WhenLimitStatus.Blocked
                    : WhenLimitStatus.Allowed;
                this.rows[this.drawStart.Y].WhenLimit[this.drawStart.X] = this.drawColor;
            }
        }

        /// <summary>
        /// Outside the grid the default cursor is shown and nothing is drawn, but drawNow stays set
        /// until mouse-up.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point current = this.MouseCoordinateToGridCoordinate(e.Location);
            bool isValidGridCoordinate = this.IsValidGridCoordinate(current);
            if (!isValidGridCoordinate)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            if (!this.drawNow)
            {
                WhenLimitStatus status = this.rows[current.Y].WhenLimit[current.X];
                // While hovering, the cursor shows what a click would do: on a Blocked cell it is
                // the allow cursor.
                this.Cursor = status == WhenLimitStatus.Blocked ? this.allowCursor : this.blockCursor;
            }
            else
            {
                this.Cursor = this.drawColor == WhenLimitStatus.Blocked ? this.blockCursor : this.allowCursor;
                // The rectangle between the anchor and the current cell is filled. For example,
                // anchor (5,1) and current (2,3) give columns 2..5 and rows 1..3, which is 12
                // cells. Cells left outside a shrunken rectangle keep the status they were given.
                int x1 = current.X < this.drawStart.X ? current.X : this.drawStart.X;
                int y1 = current.Y < this.drawStart.Y ? current.Y : this.drawStart.Y;
                int x2 = current.X > this.drawStart.X ? current.X : this.drawStart.X;
                int y2 = current.Y > this.drawStart.Y ? current.Y : this.drawStart.Y;
                for (int x = x1; x <= x2; x++)
                {
                    for (int y = y1; y <= y2; y++)
                    {
                        this.rows[y].WhenLimit[x] = this.drawColor;
                    }
                }
            }
        }

        /// <summary>
        /// The drag ends on any button release.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.drawNow = false;
        }

        int expansionPercentage = 20;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The grid's place in control coordinates, set by OnPaint and used by hit testing and
        /// PaintHalfHourCell.
        /// </summary>
        Rectangle gridRegion;
        /// <summary>
        /// Before the first paint these are 0, so MouseCoordinateToGridCoordinate divides by 1
        /// rather than by zero.
        /// </summary>
        int halfHourLength;
        int hourLength;

        static StringFormat horizCenterVertNear;
        static StringFormat horizNearVertCenter;

        static TimeGrid()
        {
            horizCenterVertNear = new StringFormat();
            horizCenterVertNear.Alignment = StringAlignment.Center;
            horizCenterVertNear.LineAlignment = StringAlignment.Near;

            horizNearVertCenter = new StringFormat();
            horizNearVertCenter.Alignment = StringAlignment.Near;
            horizNearVertCenter.LineAlignment = StringAlignment.Center;

            // A 12-hour culture ('h' in its short time pattern) gets "%h", otherwise "%H". The '%'
            // makes a one-letter string a custom format instead of a standard format specifier.
            // The pattern is read once, from the culture current when the type is first used.
            hourPattern = DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Contains("h") ? "%h" : "%H";
        }

        static string hourPattern;

        /// <summary>
        /// With a null Graphics the method creates its own from the control and disposes it in
        /// finally; with one passed in, the caller keeps ownership. The cell's X is the grid's left
        /// edge plus hourIndex times (hourLength + 1), plus 1 for the line, plus halfHourLength for
        /// odd cells. With hourLength 22 and halfHour 5 that is 0 + 2*23 + 1 + 11 = 58. Its Y is
        /// top + 1 + dayIndex*23.
        /// </summary>
        void PaintHalfHourCell(int dayIndex, int halfHour, Graphics g)
        {
            bool disposeOfGraphics = g == null;
            try
            {
                if (g == null)
                    g = this.CreateGraphics();

                int hourIndex = halfHour / 2;
                Rectangle halfHourRectangle = new Rectangle();
                halfHourRectangle.Size = new Size(halfHourLength, hourLength); ;
                halfHourRectangle.Location = new Point(
                    gridRegion.Left + hourIndex * (hourLength + 1) + 1 + (halfHour % 2 == 1 ? halfHourLength : 0),
                    gridRegion.Top + 1 + dayIndex * (hourLength + 1));
                g.FillRectangle(
                    rows[dayIndex].WhenLimit[halfHour] == WhenLimitStatus.Allowed ? solidBrushes[allowedColor] : solidBrushes[blockedColor],
                    halfHourRectangle);
                // When disabled, the cell is overwritten with the background colour, so the
                // schedule is hidden.
                if (!this.Enabled)
                    g.FillRectangle(solidBrushes[this.BackColor], halfHourRectangle);
            }
            finally
            {
                if (disposeOfGraphics && g != null)
                    g.Dispose();
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The clip area is cleared first, so an empty grid still paints as plain background.
            e.Graphics.FillRectangle(solidBrushes[this.BackColor], e.ClipRectangle);

            if (this.RowCount == 0)
                return;

            // Determine the half-hour size based on font height
            this.halfHourLength = this.Font.Height / 2 + (this.Font.Height * this.expansionPercentage) / 100;

            // Hour length based on half hours
            this.hourLength = this.halfHourLength * 2;

            // One hour outline plus a grid line on each side: 24 for hourLength 22.
            Size hourSize = new Size(this.hourLength + gridLineWidth * 2, this.hourLength + gridLineWidth * 2);

            // Calculate gridded region
            this.gridRegion = new Rectangle(Point.Empty, new Size(
                this.hourLength * 24 + (25 * gridLineWidth),
                this.hourLength * this.RowCount + ((this.RowCount + 1) * gridLineWidth)));

            // We want to know what the text-based rectangles are
            // We'll need this information to figure out where to position
            // the grid region rectangle.
            int hourTextHorizontalLineHeight = 2;
            // The grid above is 24 hour cells plus 25 lines wide, for example 22*24 + 25 = 553;
            // three rows give 66 + 4 = 70 high. This 2-pixel strip holds the hour tick marks.
            Rectangle hoursRectangle = new Rectangle(Point.Empty, new Size(this.gridRegion.Width, hourTextHorizontalLineHeight));

            // One font line for the morning, noon and evening labels, stacked above the hour
            // labels and ticks.
            Rectangle timeOfDayRectangle = new Rectangle(Point.Empty, new Size(this.gridRegion.Width, this.Font.Height));

            Rectangle hourTextRectangle = new Rectangle(Point.Empty, new Size(this.gridRegion.Width, this.Font.Height));

            List<string> allRowTitles = new List<string>();
            foreach (TimeGridRow row in this.rows)
                allRowTitles.Add(row.Title);

            // Titles are measured even when hidden; the width only counts when showRowTitles is
            // set.
            Size rowTitlesLargestSize = LargestText(allRowTitles, e.Graphics, this.Font);

            Rectangle rowTitlesLocation = new Rectangle(Point.Empty, new Size(rowTitlesLargestSize.Width, hourSize.Height));

            int legendHorizontalSpace = this.Font.Height / 3;

            Rectangle rowTitlesRegion = new Rectangle(Point.Empty, new Size(
                showRowTitles ? rowTitlesLocation.Width + legendHorizontalSpace : 0,
                this.gridRegion.Height));

            // rows[0] exists because RowCount was checked above; the region is 110% of that
            // combo's width, for example 80 gives 88.
            int durationComboBoxWidth = ((this.rows[0] as TimeGridRow).DurationCombo.Width * 110) / 100;
            Rectangle durationComboRegion = new Rectangle(Point.Empty, new Size(
                showDurationComboBoxes ? durationComboBoxWidth : 0,
                this.gridRegion.Height));

            // Figure out where to put the grid rectangle
            {
                // Half the width of the midnight label is used as a margin, because hour labels
                // are centred on the grid lines and would otherwise spill past the edges.
                DateTime testTime = DateTime.Today;
                string textTest = testTime.ToString(hourPattern);
                SizeF textMeasure = e.Graphics.MeasureString(textTest, this.Font);

                int maximumHalfTextWidth = (int)Math.Ceiling((float)textMeasure.Width / 2f);

                // The grid starts at that margin only when nothing is shown to its left.
                bool rightAlignGridLeft = !showRowTitles && !showDurationComboBoxes;

                int legendVerticalSpace = 2;

                // Both legend strings are measured together; the swatch is a square whose side is
                // the text height minus 2*2, for example 15 gives 11.
                Size legendBoxSize = LargestText(new string[]{
                    Cyvavo.TimeLimits.Administrator.Properties.Resources.TimeGridAllowed,
                    Cyvavo.TimeLimits.Administrator.Properties.Resources.TimeGridBlocked},
                    e.Graphics,
                    this.Font);
                Size legendBoxInnerSize = new Size(legendBoxSize.Height - legendVerticalSpace * 2, legendBoxSize.Height - legendVerticalSpace * 2);
                int legendVerticalSpace2 = 2;
                int legendBetweenSpace = this.Font.Height / 2;
                // One legend row is swatch, 2-pixel gap, then text; the legend rectangle is two
                // rows high.
                Size legendRegion = new Size(
                    legendBoxInnerSize.Width + legendVerticalSpace2 + legendBoxSize.Width,
                    legendBoxSize.Height);
                Point legendFillPoint = new Point(0, legendVerticalSpace);
                Point legendTextPoint = new Point(legendBoxInnerSize.Width + legendVerticalSpace2, 0);
                Rectangle legendRectangle = new Rectangle(Point.Empty, new Size(legendRegion.Width, legendRegion.Height * 2));

                string instructionText = Cyvavo.TimeLimits.Administrator.Properties.Resources.TimeGridInstructions;
                // The instructions are centred under the grid and share the legend's top, so they
                // sit in the same band.
                Rectangle instructionTextRectangle = new Rectangle(Point.Empty, e.Graphics.MeasureString(instructionText, this.Font).ToSize());

                // Calculate size of entire control based on the above
                rowTitlesRegion.Location = new Point(0, timeOfDayRectangle.Height + hourTextRectangle.Height + hoursRectangle.Height);
                // Left to right: titles, combos, grid, with hidden parts taking zero width. All
                // three start below the three stacked header strips.
                durationComboRegion.Location = new Point(rowTitlesRegion.Right, rowTitlesRegion.Top);
                gridRegion.Location = new Point(
                    rightAlignGridLeft ? maximumHalfTextWidth : durationComboRegion.Right,
                    durationComboRegion.Top);

                timeOfDayRectangle.Location = new Point(gridRegion.Left, 0);
                hourTextRectangle.Location = new Point(gridRegion.Left, timeOfDayRectangle.Bottom);
                hoursRectangle.Location = new Point(gridRegion.Left, hourTextRectangle.Bottom);

                legendRectangle.Location = new Point(gridRegion.Left, gridRegion.Bottom + legendBetweenSpace);

                instructionTextRectangle.Location = new Point(gridRegion.Left + (gridRegion.Width - instructionTextRectangle.Width) / 2, legendRectangle.Top);

                // The control sizes itself from this layout; its height ends at the legend's
                // bottom.
                this.Width = gridRegion.Right + maximumHalfTextWidth;
                this.Height = legendRectangle.Bottom;

                // All rectangles are done! Paint.
                GraphicsState state = e.Graphics.Save();

                // Outlines are drawn from the grid's origin. Each is one pixel smaller than
                // hourSize, so neighbours share a line: with hourLength 22 the outline at x 23 has
                // width 23 and ends at 46, where the next one starts.
                e.Graphics.TranslateTransform(gridRegion.Left, gridRegion.Top);
                for (int i = 0; i < this.RowCount; i++)
                {
                    for (int j = 0; j < 24; j++)
                    {
                        Rectangle hourRectangle = new Rectangle(Point.Empty, hourSize);
                        hourRectangle.Location = new Point(
                            j * (this.hourLength + gridLineWidth),
                            i * (this.hourLength + gridLineWidth)
                            );
                        hourRectangle.Width -= 1;
                        hourRectangle.Height -= 1;
                        e.Graphics.DrawRectangle(this.gridPen, hourRectangle);
                    }
                }
                // The transform is restored before the cells, because PaintHalfHourCell works in
                // control coordinates from gridRegion.
                e.Graphics.Restore(state);

                // Cells start one pixel inside each outline and are halfHourLength wide, so the
                // grid lines stay visible.
                for (int i = 0; i < this.RowCount; i++)
                {
                    for (int j = 0; j < 48; j++)
                    {
                        PaintHalfHourCell(i, j, e.Graphics);
                    }
                }

                state = e.Graphics.Save();

                e.Graphics.TranslateTransform(hourTextRectangle.Left, hourTextRectangle.Top);
                // 25 labels, one per vertical line; hour 24 is midnight of the next day, so the
                // last label repeats the first.
                for (int i = 0; i <= 24; i++)
                {
                    Point hourPoint = new Point((this.hourLength + gridLineWidth) * i, 0);
                    DateTime hourTime = DateTime.Today + TimeSpan.FromHours(i);
                    string hourLabel = hourTime.ToString(hourPattern);
                    e.Graphics.DrawString(hourLabel, this.Font, solidBrushes[this.textColor], hourPoint, horizCenterVertNear);
                }
                e.Graphics.Restore(state);

                state = e.Graphics.Save();
                e.Graphics.TranslateTransform(timeOfDayRectangle.Left, timeOfDayRectangle.Top);

                // Each phase label is centred on the line for hours 6, 12 and 20.
                Dictionary<int, string> phases = new Dictionary<int, string>();
                phases.Add(6, Cyvavo.TimeLimits.ClientCommon.Properties.Resources.Morning);
                phases.Add(12, Cyvavo.TimeLimits.ClientCommon.Properties.Resources.Noon);
                phases.Add(20, Cyvavo.TimeLimits.ClientCommon.Properties.Resources.Evening);

                // Draw the time-of-day indicator along the top of the graph
                foreach (var kvp in phases)
                {
                    Point hourPoint = new Point((this.hourLength + gridLineWidth) * kvp.Key, 0);
                    e.Graphics.DrawString(kvp.Value, this.Font, solidBrushes[this.textColor], hourPoint, horizCenterVertNear);
                }
                e.Graphics.Restore(state);

                state = e.Graphics.Save();
                e.Graphics.TranslateTransform(hoursRectangle.Left, hoursRectangle.Top);
                // Ticks mark hours 0 to 23; the closing line at hour 24 gets none.
                for (int i = 0; i < 24; i++)
                {
                    Point from = new Point((this.hourLength + gridLineWidth) * i, 0);
                    Point to = new Point(from.X, hourTextHorizontalLineHeight);
                    e.Graphics.DrawLine(this.gridPen, from, to);
                }
                e.Graphics.Restore(state);

                if (showRowTitles)
                {
                    state = e.Graphics.Save();
                    e.Graphics.TranslateTransform(rowTitlesRegion.Left, rowTitlesRegion.Top);
                    int rowIndex = 0;
                    foreach (TimeGridRow row in this.rows)
                    {
                        Rectangle current = new Rectangle();
                        current.Size = rowTitlesLocation.Size;
                        // Titles step by hourSize.Height - 1 = hourLength + 1, the row pitch, and
                        // are vertically centred in each row.
                        current.Location = new Point(0, (rowTitlesLocation.Height - gridLineWidth) * rowIndex);
                        e.Graphics.DrawString(row.Title, this.Font, solidBrushes[this.textColor], current, horizNearVertCenter);
                        rowIndex++;
                    }
                    e.Graphics.Restore(state);
                }

                // The allowed swatch comes first; shifting by one legend row height places the
                // blocked swatch below it. The outline is drawn after the fill so it stays
                // visible.
                state = e.Graphics.Save();
                e.Graphics.TranslateTransform(legendRectangle.Left, legendRectangle.Top);
                Rectangle legendBox = new Rectangle();
                legendBox.Size = legendBoxInnerSize;
                legendBox.Location = legendFillPoint;
                e.Graphics.FillRectangle(solidBrushes[this.allowedColor], legendBox);
                e.Graphics.DrawString(Cyvavo.TimeLimits.Administrator.Properties.Resources.TimeGridAllowed, this.Font, solidBrushes[this.textColor], new PointF(legendBox.Right + legendVerticalSpace2, 0));
                e.Graphics.DrawRectangle(this.gridPen, legendBox);
                e.Graphics.TranslateTransform(0, legendRegion.Height);
                e.Graphics.FillRectangle(solidBrushes[this.blockedColor], legendBox);
                e.Graphics.DrawString(Cyvavo.TimeLimits.Administrator.Properties.Resources.TimeGridBlocked, this.Font, solidBrushes[this.textColor], new PointF(legendBox.Right + legendVerticalSpace2, 0));
                e.Graphics.DrawRectangle(this.gridPen, legendBox);
                e.Graphics.Restore(state);

                state = e.Graphics.Save();
                e.Graphics.TranslateTransform(instructionTextRectangle.Left, instructionTextRectangle.Top);
                e.Graphics.DrawString(instructionText, this.Font, solidBrushes[this.textColor], new PointF(0, 0));
                e.Graphics.Restore(state);

                // A translucent wash in the background colour greys out the whole painted area
                // when disabled.
                if (!this.Enabled)
                    e.Graphics.FillRectangle(solidBrushes[Color.FromArgb(180, this.BackColor)], e.ClipRectangle);

                // Layout children
                for (int i = 0; i < this.rows.Count; i++)
                {
                    // Combo visibility follows showDurationComboBoxes on every paint.
                    DurationComboBox comboBox = (this.rows[i] as TimeGridRow).DurationCombo;
                    comboBox.Visible = showDurationComboBoxes;
                    if (showDurationComboBoxes)
                    {
                        // Integer division gives each row an equal slice; with height 70 and 3
                        // rows each slice is 23. A combo 21 high then gets offset (23 - 21)/2 - 1
                        // = 0.
                        int cellSize = durationComboRegion.Height / this.rows.Count;
                        int startPoint = i * cellSize;
                        int comboOffset = (cellSize - comboBox.Height) / 2 - 1;
                        comboBox.Top = durationComboRegion.Top + startPoint + comboOffset;
                        comboBox.Left = durationComboRegion.Left;
                    }
                }
            }
        }
    }
}

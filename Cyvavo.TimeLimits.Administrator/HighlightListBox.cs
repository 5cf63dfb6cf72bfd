/*
 * Draws a list box whose selected item appears as a filled, bordered rounded rectangle, and whose
 * item text is indented by a multiple of the font size and centred vertically. Item height follows
 * the font: each layout pass and each change to ItemHeightMultiplier set it to the font height
 * times the multiplier. The colour, inset, radius and indent setters invalidate the control, so
 * the next paint uses the new values. Brushes are looked up by colour in a SolidBrushCollection
 * made in InitializeComponent, while the control owns the border pen and string format and
 * releases them in Dispose.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion Using Directives

namespace Cyvavo.TimeLimits.Administrator
{
    public class HighlightListBox : ListBox
    {
        #region Default Values

        /// <summary>
        /// These constants serve both as the starting field values and as the DefaultValue
        /// attributes below, so the designer recognises unchanged properties.
        /// </summary>
        private const int    buttonInsertDefault      = 2;
        /// <summary>
        /// With the 1.7 multiplier and a Font.Height of 13, UpdateItemHeight gives Ceiling(22.1) =
        /// 23 pixels per item.
        /// </summary>
        private const float  itemHeightMultiplierDefault = 1.7f;
        private const float  textIndentMultiplierDefault = 1.0f;
        private const int    cornerRadiusDefault      = 2;

        #endregion Default Values

        #region Fields

        private IContainer    components;

        private SolidBrushCollection  solidBrushes;
        private StringFormat          textFormat;

        private Color  highlightColor  = SystemColors.Highlight;
        private Color  highlightTextColor  = SystemColors.Window;
        private Color  buttonBorderColor = SystemColors.ButtonShadow;

        private int    cornerRadius  = cornerRadiusDefault;
        private int    buttonInset   = buttonInsertDefault;

        private float  itemHeightMultiplier  = itemHeightMultiplierDefault;
        private float  textIndentMultiplier  = textIndentMultiplierDefault;

        /// <summary>
        /// The pen is recreated, and the old one disposed, whenever ButtonBorderColor changes.
        /// </summary>
        private Pen    buttonBorderPen;

        #endregion Fields

        public HighlightListBox()
        {
            // Near with Center puts text at the left of the item rectangle, centred vertically.
            textFormat = new StringFormat();
            textFormat.Alignment     = StringAlignment.Near;
            textFormat.LineAlignment = StringAlignment.Center;
            buttonBorderPen = new Pen(buttonBorderColor);
            // This builds the brush collection and sets DrawMode to OwnerDrawFixed; before it
            // runs, solidBrushes is null and OnDrawItem is not raised.
            InitializeComponent();
        }

        #region Properties
        
        public Color HighlightColor
        {
            get { return highlightColor; }
            set { highlightColor = value; Invalidate(); }
        }

        public Color HighlightTextColor
        {
            get { return highlightTextColor; }
            set { highlightTextColor = value; Invalidate(); }
        }

        public Color ButtonBorderColor
        {
            get { return buttonBorderColor; }
            
            set
            {
                buttonBorderColor = value;

                if (buttonBorderPen != null)
                    buttonBorderPen.Dispose();

                buttonBorderPen = new Pen(buttonBorderColor);
                Invalidate();
            }
        }

        [DefaultValue(buttonInsertDefault)]
        public int ButtonInset
        {
            get { return buttonInset; }
            
            set
            {
                // Negative values are rejected because OnDrawItem inflates the bounds by minus the
                // inset, so a negative inset would grow the highlight beyond the item.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();

                buttonInset = value;
                Invalidate();
            }
        }

        [DefaultValue(textIndentMultiplierDefault)]
        public float TextIndentMultiplier
        {
            get { return textIndentMultiplier; }
            // The indent scales with Font.Size: 1.0 with a 9-point font shifts the text 9 pixels
            // right after truncation.
            set { textIndentMultiplier = value; Invalidate(); }
        }

        [DefaultValue(itemHeightMultiplierDefault)]
        public float ItemHeightMultiplier
        {
            get { return itemHeightMultiplier; }
            
            set
            {
                itemHeightMultiplier = value;
                // OwnerDrawFixed uses one height for all rows, so it is recomputed at once rather
                // than waiting for the next layout.
                UpdateItemHeight();
                Invalidate();
            }
        }

        [DefaultValue(cornerRadiusDefault)]
        public int CornerRadius
        {
            get { return cornerRadius; }
            
            set
            {
                // Zero is allowed and yields square corners, since CreateRoundedRectanglePath then
                // skips every arc.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();

                cornerRadius = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Hidden from the designer because UpdateItemHeight overwrites it on each layout, so any
        /// stored value would be lost.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override int ItemHeight
        {
            get { return base.ItemHeight; }
            set { base.ItemHeight = value; }
        }
        
        #endregion Properties

        #region Overrides

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            // Index is -1 when there is no item to paint, for example in an empty list; nothing is
            // drawn then.
            if (e.Index != -1)
            {
                bool isSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
                Rectangle rect = e.Bounds;

                // Bounds of (0,0,100,23) with an inset of 2 become (2,2,96,19), then width 95, so
                // the border drawn along rect.Right stays inside the shrunk area.
                rect.Inflate(-buttonInset, -buttonInset);
                rect.Width--;

                if (isSelected)
                {
                    using (GraphicsPath path = CreateRoundedRectanglePath(rect, cornerRadius))
                    {
                        e.Graphics.FillPath((Brush)solidBrushes[highlightColor], path);
                        e.Graphics.DrawPath(buttonBorderPen, path);
                    }
                }
                else
                {
                    // Only selected items get the rounded shape; the rest use the standard
                    // background.
                    e.DrawBackground();
                }

                // The extra bound check keeps Items[e.Index] from throwing if a draw request
                // arrives for an index past the current items.
                if (e.Index < Items.Count)
                {
                    SolidBrush brush = isSelected ? solidBrushes[highlightTextColor] : solidBrushes[ForeColor];
                    // The offset moves the whole rectangle, so the right edge used for clipping
                    // the text moves by the same amount.
                    rect.Offset((int)(textIndentMultiplier * Font.Size), 0);
                    e.Graphics.DrawString(GetItemText(Items[e.Index]), Font, brush, rect, textFormat);
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Rerunning this on layout makes font changes resize items.
            UpdateItemHeight();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                if (buttonBorderPen != null)
                    buttonBorderPen.Dispose();

                if (textFormat != null)
                    textFormat.Dispose();
            }

            // The base class is disposed after the control's own resources.
            base.Dispose(disposing);
        }

        #endregion Overrides

        #region Private Methods

        /// <summary>
        /// The path is built clockwise from the top-left corner as four arcs of one radius joined
        /// by straight lines; with a radius of 0 the arcs are left out and the offsets vanish,
        /// leaving a plain rectangle, and CloseFigure closes the outline.
        /// </summary>
        private static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
        {
            GraphicsPath path = new GraphicsPath();

            if (cornerRadius != 0)
                path.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);

            path.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - (cornerRadius * 2), rect.Y);

            if (cornerRadius != 0)
                path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);

            path.AddLine(rect.Right, rect.Y + (cornerRadius * 2), rect.Right, rect.Y + rect.Height - (cornerRadius * 2));

            if (cornerRadius != 0)
                path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y + rect.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 0, 90);

            path.AddLine(rect.Right - cornerRadius * 2, rect.Bottom, rect.X + cornerRadius * 2, rect.Bottom);

            if (cornerRadius != 0)
                path.AddArc(rect.X, rect.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);

            path.AddLine(rect.X, rect.Bottom - cornerRadius * 2, rect.X, rect.Y + cornerRadius * 2);
            path.CloseFigure();
            return path;
        }

        private void InitializeComponent()
        {
            components = new Container();
            solidBrushes = new SolidBrushCollection(components);
            SuspendLayout();
            DrawMode = DrawMode.OwnerDrawFixed;
            ResumeLayout(false);
        }

        private void UpdateItemHeight()
        {
            // Rounding up means a fractional result never makes rows shorter than the multiplier
            // asks for.
            ItemHeight = (int)Math.Ceiling(Font.Height * itemHeightMultiplier);
        }

        #endregion Private Methods
    }

}

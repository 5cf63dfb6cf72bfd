/*
 * Horizontal rule painted by the control itself. The optional label is drawn at the top left, and
 * the line runs at half the height from the label's measured width to the right edge. Setting
 * Label or LineColor invalidates, and ResizeRedraw repaints on every resize.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// A horizontal rule, with an optional label at its left.
	/// </summary>
	public class Separator : Control
	{
		private Color lineColor = SystemColors.ControlDark;

		public Separator()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			TabStop = false;
		}

		[DefaultValue("")]
		public string Label
		{
			get { return Text; }
			set { Text = value; Invalidate(); }
		}

		public Color LineColor
		{
			get { return lineColor; }
			set { lineColor = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int left = 0;
			if (!string.IsNullOrEmpty(Label))
			{
				TextRenderer.DrawText(e.Graphics, Label, Font, Point.Empty, ForeColor);
				// The line starts where the text ends; with no label it spans the full width.
				left = TextRenderer.MeasureText(Label, Font).Width;
			}
			using (Pen pen = new Pen(lineColor))
				e.Graphics.DrawLine(pen, left, Height / 2, Width, Height / 2);
		}
	}
}

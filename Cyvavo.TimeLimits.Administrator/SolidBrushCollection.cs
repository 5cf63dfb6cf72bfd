using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// One brush per colour, made when first asked for and disposed with the container.
	/// </summary>
	public class SolidBrushCollection : Component
	{
		private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

		public SolidBrushCollection(IContainer container)
		{
			container.Add(this);
		}

		public SolidBrush this[Color color]
		{
			get
			{
				SolidBrush brush;
				if (!brushes.TryGetValue(color, out brush))
				{
					brush = new SolidBrush(color);
					brushes.Add(color, brush);
				}
				return brush;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (SolidBrush brush in brushes.Values)
					brush.Dispose();
				brushes.Clear();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Cursors from the .cur files stored in the resources.
	/// </summary>
	public static class CursorFactory
	{
		public static System.Windows.Forms.Cursor Create(byte[] cursorFile)
		{
			return new System.Windows.Forms.Cursor(new System.IO.MemoryStream(cursorFile));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Given a FontAppearance (a name, size, and style), this maps it
	/// to a Font object (which has these properties, and is disposable).
	/// </summary>
	public class FontMapper
	{
		/// <summary>
		/// Single shared instance; fonts it creates are cached and never disposed here.
		/// </summary>
		private static FontMapper current = new FontMapper();
		private FontMapper()
		{
			fonts = new Dictionary<FontAppearance, Font>();

			// Add this fixed value up front; if the system font is
			// this, then we don't have to dynamically map anything --
			// we can directly use it.
			fonts.Add(FontAppearance.AfterWindowsXpDefault, SystemFonts.MessageBoxFont);

			shouldMapFonts = ShouldMapFonts(Environment.OSVersion.Version, SystemFonts.MessageBoxFont);

			// Screens lay out for the newer default only when mapping applies.
			this.DefaultFontAppearance = shouldMapFonts ? FontAppearance.AfterWindowsXpDefault : FontAppearance.DesignerDefault;
		}

		public static FontMapper Current
		{
			get { return current; }
		}

		public static bool ShouldMapFonts(Version osVersion, Font messageBoxFont)
		{
			// Maps only on Windows Vista or later (major 6+) when the message box font already has
			// the newer default name.
			if (osVersion.Major >= 6)
				return (messageBoxFont.Name == FontAppearance.AfterWindowsXpDefault.Name);
			else
				return false;
		}

		public FontAppearance DefaultFontAppearance
		{
			get;
			private set;
		}

		/// <summary>
		/// Given an appearance, this maps the Font to use for the given control.
		/// It walks control's Controls (using depth first search) and maps
		/// their fonts also.
		/// </summary>
		public void MapFonts(Control control, bool isDesignMode)
		{
			if (control == null)
				throw new ArgumentNullException();

			if (!shouldMapFonts || isDesignMode)
				return;

			FontAppearance fontAppearance = new FontAppearance(control.Font);
			FontAppearance mappedAppearance = fontAppearance.MapsTo();
			if (mappedAppearance != fontAppearance)
			{
				// A parent-less control can't inherit, so it always gets an explicit font.
				FontAppearance? parentFontAppearance =
					(control.Parent == null) ?
							(FontAppearance?) null : // no parent font, so do not use this optimization
							new FontAppearance(control.Parent.Font);

				// Null makes the control inherit its parent's font, which keeps ambient font
				// changes flowing down.
				control.Font = (mappedAppearance == parentFontAppearance) ? null /* automatically get parent's font */
				                                                          : FindFont(mappedAppearance);
			}

			// Children are visited even when this control's font was unchanged.
			foreach (Control child in control.Controls)
				MapFonts(child, isDesignMode);
		}

		private Font FindFont(FontAppearance appearance)
		{
			Font font;
			// Cache keyed by appearance, so equal appearances share one Font object.
			if (!fonts.TryGetValue(appearance, out font))
			{
				font = new Font(appearance.Name, appearance.SizeInPoints, appearance.Style);
				fonts.Add(appearance, font);
			}
			return font;
		}

		private Dictionary<FontAppearance, Font> fonts;
		private bool shouldMapFonts;
	}
}

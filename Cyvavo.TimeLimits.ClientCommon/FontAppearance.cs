/*
 * Holds a font's name, style and point size as a value type that compares names without regard to
 * case, and maps the Tahoma 9.75 designer default onto the Segoe UI 9 default. Equals, both
 * operators and the hash all use the lowercased name with exact style and size, so they stay
 * consistent with each other.
 */
using System;
using System.Drawing;

namespace Cyvavo.TimeLimits.ClientCommon
{
    /// <summary>
    /// Abstracts the font appearance.
    /// </summary>
    public struct FontAppearance
    {
        private static FontAppearance designerDefault = new FontAppearance("Tahoma", FontStyle.Regular, 9.75f);
        private static FontAppearance afterWindowsXpDefault = new FontAppearance("Segoe UI", FontStyle.Regular, 9.0f);
        private string name;
        /// <summary>
        /// Kept beside name so that equality and hashing ignore case while Name keeps the original
        /// spelling.
        /// </summary>
        private string nameLower;
        private FontStyle style;
        private float sizeInPoints;

        public FontAppearance(Font template)
            : this(template.Name, template.Style, template.SizeInPoints)
        {
        }
        /// <summary>
        /// A null name throws here, from ToLower.
        /// </summary>
        public FontAppearance(string name, FontStyle fontStyle, float sizeInPoints)
        {
            this.name = name;
            this.nameLower = name.ToLower();
            this.style = fontStyle;
            this.sizeInPoints = sizeInPoints;
        }
        public FontStyle Style { get { return this.style; } }
        public float SizeInPoints { get { return this.sizeInPoints; } }
        public string Name { get { return this.name; } }

        public static FontAppearance DesignerDefault { get { return designerDefault; } }
        public static FontAppearance AfterWindowsXpDefault { get { return afterWindowsXpDefault; } }

        /// <summary>
        /// Name and size are swapped independently: Tahoma Bold 12 becomes Segoe UI Bold 12, Arial
        /// 9.75 becomes Arial 9, and style never changes. The name check uses string ==, so it is
        /// case-sensitive, unlike Equals.
        /// </summary>
        public FontAppearance MapsTo()
        {
            return new FontAppearance(
                (this.Name == DesignerDefault.Name ? AfterWindowsXpDefault.Name : this.Name),
                this.Style,
                (this.SizeInPoints == DesignerDefault.SizeInPoints ? AfterWindowsXpDefault.SizeInPoints : this.SizeInPoints));
        }
        #region object overrides
        public override int GetHashCode()
        {
            return this.nameLower.GetHashCode() ^ this.sizeInPoints.GetHashCode() ^ this.style.GetHashCode();
        }
        public override string ToString()
        {
            return String.Format("{0} {1} {2}", this.Name, this.Style, this.SizeInPoints);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is FontAppearance))
            {
                return false;
            }
            FontAppearance b = (FontAppearance)obj;
            return this.nameLower == b.nameLower && this.style == b.style && this.sizeInPoints == b.sizeInPoints;
        }
        public static bool operator ==(FontAppearance a, FontAppearance b)
        {
            return a.nameLower == b.nameLower && a.style == b.style && a.sizeInPoints == b.sizeInPoints;
        }
        public static bool operator !=(FontAppearance a, FontAppearance b)
        {
            return a.nameLower != b.nameLower || a.style != b.style || a.sizeInPoints != b.sizeInPoints;
        }
        #endregion
    }
}

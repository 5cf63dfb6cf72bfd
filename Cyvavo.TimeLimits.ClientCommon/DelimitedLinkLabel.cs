/*
 * Turns text between pairs of | bars into links and removes the bars whenever the label's Text
 * changes.
 */
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// A LinkLabel control with | bars to delimit link text in the Text
	/// property.
	/// </summary>
	public class DelimitedLinkLabel : LinkLabel
	{
		public const char Delimiter = '|';

		protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged (e);

			string text = this.Text;
			bool linkCollectionFilled = false;
			while (true)
			{
				int bar1 = text.IndexOf(Delimiter);
				if (bar1 == -1)
					break;

				int bar2 = text.IndexOf(Delimiter, bar1+1);
				if (bar2 == -1)
					break;

				// The later bar goes first so bar1 stays valid; "a|bc|d" becomes "abcd" with a
				// link at 1, length 2.
				text = text.Remove(bar2, 1);
				text = text.Remove(bar1, 1);

				if (!linkCollectionFilled)
				{
					linkCollectionFilled = true;
					Links.Clear();
				}

				int linkLength = bar2 - bar1 - 1;
				if (linkLength > 0)
					Links.Add(bar1, linkLength);
			}
			// This re-enters the method, but no bar pair is left, so Links stays as built.
			this.Text = text;
		}
	}
}

/*
 * Base for the administrator's pages: a scrolling page in window colour and Tahoma, whose Title
 * reads and writes a bold label docked along its top.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Navigator;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// A page with its title in a header along the top.
	/// </summary>
	public class PageTemplate : Page
	{
		private readonly Label titleLabel;

		public PageTemplate()
		{
			AutoScroll = true;
			BackColor = SystemColors.Window;
			Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			titleLabel = new Label
			{
				Dock = DockStyle.Top,
				Height = 34,
				Font = new Font("Tahoma", 14F, FontStyle.Bold, GraphicsUnit.Point, 0),
				ForeColor = Color.MidnightBlue,
				TextAlign = ContentAlignment.MiddleLeft,
				Name = "titleLabel",
			};
			// Added in the base constructor, before a derived page adds content, so a Fill panel
			// the page brings to the front lays out below it.
			Controls.Add(titleLabel);
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}
	}
}

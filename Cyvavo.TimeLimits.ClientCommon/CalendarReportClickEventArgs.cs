using System;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Event args for when users click on items in the CalendarReport (such
	/// as the usage bars).
	/// </summary>
	public class CalendarReportClickEventArgs : EventArgs
	{
		/// <summary>
		/// Each of these may be null when a click has no such item.
		/// </summary>
		public Account Account
		{
			get; set;
		}

		public Date? Date
		{
			get; set;
		}

		public DurationLimit? Duration
		{
			get; set;
		}
	}
}

using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Time adjustment title for a CalendarReport.
	/// </summary>
	public struct CalendarReportAdjustment
	{
		/// <summary>
		/// Plain data for one adjustment entry shown on a report.
		/// </summary>
		public int Delta
		{
			get; set;
		}

		public DurationLimit Limit
		{
			get; set;
		}

		public bool IsSelected
		{
			get; set;
		}
	}
}

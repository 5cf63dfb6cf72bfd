using System;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// These values need to be used client side, because they must be
	/// adjusted to the client's local time for display.
	/// All of these values are also held by the service, for enforcement.
	/// </summary>
	[Serializable]
	public class GlobalOptions
	{
		/// <summary>
		/// Used when no start day is chosen; weekly and biweekly limits reset on this day.
		/// </summary>
		public const DayOfWeek WeekStartsOnDefault = DayOfWeek.Monday;

		/// <summary>
		/// The day of week to reset weekly and biweekly limits.
		/// </summary>
		public DayOfWeek WeekStartsOn { get; set; }

		public GlobalOptions()
		{
			this.WeekStartsOn = WeekStartsOnDefault;
		}
	}
}

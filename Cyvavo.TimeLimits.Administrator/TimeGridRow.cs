/*
 * Interfaces through which a time grid's rows are read, and the row that backs them. Each row owns
 * a half-hour WhenLimit that starts fully blocked, a duration drop-down, and a title whose every
 * set raises TitleChanged.
 */
using System;
using System.Collections.Generic;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// One row of a TimeGrid: a day's half hours, its title and its duration drop-down.
	/// </summary>
	public interface ITimeGridRow
	{
		WhenLimit WhenLimit { get; }

		string Title { get; set; }

		DurationComboBox DurationCombo { get; }
	}

	public interface ITimeGridRowCollection
	{
		int Count { get; }

		ITimeGridRow this[int index] { get; }
	}

	internal class TimeGridRow : ITimeGridRow
	{
		private string title = string.Empty;

		public TimeGridRow()
		{
			WhenLimit = new WhenLimit(WhenLimitStatus.Blocked);
			DurationCombo = new DurationComboBox();
		}

		public WhenLimit WhenLimit { get; private set; }

		public DurationComboBox DurationCombo { get; private set; }

		public string Title
		{
			get { return title; }
			set
			{
				// Null becomes empty, and TitleChanged fires on each set, even when the text is
				// unchanged.
				title = value ?? string.Empty;
				EventHandler handler = TitleChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		public event EventHandler TitleChanged;
	}
}

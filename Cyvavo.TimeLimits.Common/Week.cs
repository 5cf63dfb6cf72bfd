using System;
using System.Collections.Generic;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// A set of homogeneous items of which you can iterate in the same order
	/// that they're stored in this class, or index with one of 7
	/// <see cref="DayOfWeek"/> values.
	/// </summary>
	[Serializable]
	public abstract class Week<T> : IEnumerable<KeyValuePair<DayOfWeek, T>>
	{
		/// <summary>
		/// Slot n holds the day whose DayOfWeek value is n, Sunday = 0 through Saturday = 6.
		/// </summary>
		T[] items;

		/// <summary>
		/// Create a copy of the source item.
		/// </summary>
		/// <param name="source">The item to copy.</param>
		/// <returns>A copy.</returns>
		public abstract T CloneItem(T source);

		/// <summary>
		/// Create a default instance of the specified type of item.
		/// </summary>
		/// <param name="dayOfWeek">The day of the week that the item will represent.</param>
		/// <returns>The default instance.</returns>
		public abstract T DefaultValue(DayOfWeek dayOfWeek);

		/// <summary>
		/// DefaultValue is called from this base constructor, before any derived constructor body
		/// runs, so overrides must not rely on fields the derived class sets itself.
		/// </summary>
		protected Week()
		{
			items = new T[7];
			for (DayOfWeek i = DayOfWeek.Sunday; i <= DayOfWeek.Saturday; i++)
				this[i] = this.DefaultValue(i);
		}

		public T this[DayOfWeek dayOfWeek]
		{
			get { return items[(int)dayOfWeek]; }
			set
			{
				// Null is rejected so every day always holds an item once construction is done.
				if (value == null)
					throw new ArgumentNullException();
				items[(int)dayOfWeek] = value;
			}
		}

		/// <summary>
		/// Copies each day through CloneItem, so this week does not share items with source.
		/// </summary>
		public void FillWith (Week<T> source)
		{
			if (source == null)
				throw new ArgumentNullException ();
			foreach (var item in source)
				this[item.Key] = CloneItem(item.Value);
		}

		/// <summary>
		/// True when Monday to Friday hold equal items and Saturday equals Sunday, so one weekday
		/// and one weekend value describe the whole week.
		/// </summary>
		public bool IsWeekdayWeekend()
		{
			for (DayOfWeek i = DayOfWeek.Tuesday; i <= DayOfWeek.Friday; i++)
				if (!ItemEquals(this[DayOfWeek.Monday], this[i]))
					return false;
			return ItemEquals(this[DayOfWeek.Saturday], this[DayOfWeek.Sunday]);
		}

		protected virtual bool ItemEquals(T a, T b)
		{
			return EqualityComparer<T>.Default.Equals(a, b);
		}

		/// <summary>
		/// Yields days Sunday to Saturday, whatever the configured first day of the week is.
		/// </summary>
		public IEnumerator<KeyValuePair<DayOfWeek, T>> GetEnumerator()
		{
			var i = DayOfWeek.Sunday;
			while (i <= DayOfWeek.Saturday)
			{
				yield return new KeyValuePair<DayOfWeek, T>(i, this[i]);
				i++;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}

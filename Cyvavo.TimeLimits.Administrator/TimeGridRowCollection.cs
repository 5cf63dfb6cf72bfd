/*
 * Keeps the grid's rows in a list and lets callers read them by index, find one by its limit or
 * enumerate them. Setting Count drops every existing row, disposing its duration combo, builds
 * that many new rows and then raises Resized.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator
{
	internal class TimeGridRowCollection : ITimeGridRowCollection, IEnumerable<TimeGridRow>, System.Collections.IEnumerable
	{
		private List<TimeGridRow> rows = new List<TimeGridRow>();
		
		internal TimeGridRowCollection()
		{
			// The list is already empty, so the setter returns early and raises no Resized.
			Count = 0;
		}
		
		public int Count 
		{
			get { return rows.Count;}
			set
			{
				// Any other count rebuilds everything: going from 3 to 4 yields four new rows, not
				// one added.
				if ( value == rows.Count ) return;
				foreach ( TimeGridRow row in rows )
				{
					// Clearing the parent removes the combo from its container before it is
					// disposed.
					row.DurationCombo.Parent = null;
					row.DurationCombo.Dispose();
				}
				rows = new List<TimeGridRow>();
				for ( int i = 0; i < value; i++ )
				{
					rows.Add(new TimeGridRow());
				}
				OnResized(EventArgs.Empty);
			}
		}
		
		internal int IndexOf(WhenLimit whenLimit)
		{
			// FindIndex returns -1 when no row holds this limit.
			return rows.FindIndex(delegate(TimeGridRow r) { return r.WhenLimit == whenLimit; });
		}
		
		
		internal event EventHandler Resized;

		protected internal virtual void OnResized(EventArgs e)
		{
			EventHandler handler = Resized;
			if (handler != null)
				handler(this, e);
		}
		
		public ITimeGridRow this[int index]
		{
			get {
				// With 2 rows, index 2 or -1 throws.
				if ( index > rows.Count-1 || index < 0)
					throw new IndexOutOfRangeException();
				return rows[index];
			}
		}
		
		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
		
		#region IEnumerable<TimeGridRow> Members
		public IEnumerator<TimeGridRow> GetEnumerator()
		{
			return rows.GetEnumerator();
		}
		#endregion
	}
}

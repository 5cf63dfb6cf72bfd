using System;
using System.Data;

namespace Cyvavo.TimeLimits.Server {
	public static class LimitsDataConverters {
		public static LimitsData02 FromVersion01 (LimitsData source) {
			var clone = new LimitsData ();

			// Copy the data from the old format into the new format.
			clone.Merge (source);

			// Update 0.2A: Added threshold for weekly limits.
			clone.TypicalLimit.Columns.Add (new DataColumn () {ColumnName = "WeekHours", DataType = typeof (int), DefaultValue = 14});
			clone.TypicalLimit.Columns.Add (new DataColumn () {ColumnName = "WeekHoursIsEnforced", DataType = typeof (bool), DefaultValue = false});
			clone.OverrideLimit.Columns.Add (new DataColumn () {ColumnName = "WeekHoursIsEnforced", DataType = typeof (bool), DefaultValue = true});

			// Update 0.2B: Added override for specific calendar days.
			clone.OverrideWhen.DateColumn.ColumnName = "DateUnspecified";
			clone.OverrideWhen.Columns.Add (new DataColumn () {ColumnName = "Date", DataType = typeof (DateTime), AllowDBNull = false, DateTimeMode = DataSetDateTime.Utc});
			// Each old date is read as local time and converted to UTC, so a stored midnight
			// shifts by the machine's offset.
			foreach (DataRow r in clone.OverrideWhen) r["Date"] = ConvertUnspecifiedToUtc ((DateTime) r["DateUnspecified"]);
			clone.OverrideLimit.DateColumn.ColumnName = "DateUnspecified";
			clone.OverrideLimit.Columns.Add (new DataColumn () {ColumnName = "Date", DataType = typeof (DateTime), AllowDBNull = false, DateTimeMode = DataSetDateTime.Utc});
			foreach (DataRow r in clone.OverrideLimit) r["Date"] = ConvertUnspecifiedToUtc ((DateTime) r["DateUnspecified"]);

			// Update our relations to reflect the above changes in structure to the OverrideWhen and OverrideLimit tables.
			clone.Relations.Clear ();
			clone.OverrideWhen.Constraints.Clear ();
			clone.OverrideLimit.Constraints.Clear ();
			clone.OverrideWhen.Columns.Remove ("DateUnspecified");
			clone.OverrideLimit.Columns.Remove ("DateUnspecified");

			var retval = new LimitsData02 ();
			// MissingSchemaAction.Error makes the upgrade fail if any remaining column has no
			// place in the new schema.
			retval.Merge (clone, true, MissingSchemaAction.Error);
			// Merged rows are marked unchanged so the upgraded data does not appear as pending
			// edits.
			retval.AcceptChanges ();
			return retval;
		}

		private static DateTime ConvertUnspecifiedToUtc (DateTime unspecifiedDateTime) {
			return DateTime.SpecifyKind (unspecifiedDateTime, DateTimeKind.Local).ToUniversalTime ();
		}
	}
}

/*
 * Maps between stored DataSets and business objects for usage history, child options and the
 * product key. Each map turns rows into the object, turns the object back into new rows, and
 * supplies the value used when no file exists. History rows are grouped by SID into one usage log
 * each. CurrentLog is neither written nor restored.
 */
using System;
using System.Security.Principal;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// One row per usage period. Who is being recorded now is not stored: a new run starts with
    /// nobody recorded.
    /// </summary>
    public class HistoryMap : IMap<HistoryData, History>
    {
        public History ConvertToBizObject(HistoryData data)
        {
            if (data == null) throw new ArgumentNullException();
            var history = new History();
            foreach (var row in data.Usage)
            {
                var id = new SecurityIdentifier(row.SecurityId);
                // The first row for a SID creates its log, and later rows add periods to it. For
                // example, rows A 9–10, B 9–11 and A 14–15 give two logs, and A's log holds two
                // periods.
                if (!history.Contains(id)) history.Add(new UsageLog(id));
                history[id].Add(row.Start, row.End);
            }
            return history;
        }

        public HistoryData ConvertToData(History history)
        {
            if (history == null) throw new ArgumentNullException();
            var data = new HistoryData();
            // Writes one row for each period of every log; a log with no periods writes no row, so
            // it is absent after reading back.
            foreach (var log in history)
                foreach (var range in log)
                    data.Usage.AddUsageRow(log.SecurityId.Value, range.Start, range.End);
            return data;
        }

        public History Default()
        {
            return new History();
        }
    }

    public class ChildOptionsMap : IMap<ChildOptionsData, ChildOptionsCollection>
    {
        public ChildOptionsCollection ConvertToBizObject(ChildOptionsData data)
        {
            if (data == null) throw new ArgumentNullException();
            var result = new ChildOptionsCollection();
            // The indexer assigns instead of adding, so a later row with the same SID replaces the
            // earlier one.
            foreach (var row in data.Child)
                result[new SecurityIdSerializable(row.SecurityId)] = new ChildOptions { AudioReminderMode = (AudioReminderMode)row.AudioReminderMode, HideTutorial = row.HideTutorial };
            return result;
        }

        public ChildOptionsData ConvertToData(ChildOptionsCollection options)
        {
            if (options == null) throw new ArgumentNullException();
            var data = new ChildOptionsData();
            foreach (var item in options)
                data.Child.AddChildRow(item.Key.Sddl, (int)item.Value.AudioReminderMode, item.Value.HideTutorial);
            return data;
        }

        public ChildOptionsCollection Default()
        {
            return new ChildOptionsCollection();
        }
    }

    /// <summary>
    /// No stored key reads as null: the trial applies.
    /// </summary>
    public class ProductKeyMap : IMap<ProductKeyData, ProductKey>
    {
        public ProductKey ConvertToBizObject(ProductKeyData data)
        {
            if (data == null) throw new ArgumentNullException();
            // Only the first row is read and any further rows are ignored; a table with no rows
            // gives null, the same as Default.
            foreach (var row in data.Key)
                return new ProductKey(row.LicensedTo, row.Serial);
            return null;
        }

        public ProductKeyData ConvertToData(ProductKey key)
        {
            if (key == null) throw new ArgumentNullException();
            var data = new ProductKeyData();
            data.Key.AddKeyRow(key.LicensedTo, key.Serial);
            return data;
        }

        public ProductKey Default()
        {
            return null;
        }
    }
}

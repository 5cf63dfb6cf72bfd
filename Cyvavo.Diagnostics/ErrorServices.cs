/*
 * Builds a diagnostic snapshot of the machine as a typed ErrorReport data set, and moves such data
 * sets to and from gzip-compressed XML. CreateErrorReport fills the report's tables from accounts,
 * services, the System and Application event logs, the registry and the executable's version. The
 * private helpers feed it: GetEvents walks one event log, GetExecutablePath locates the executable
 * and GetServicesTimeoutMilliseconds reads a registry value. Before returning, it strips
 * characters that XML cannot hold, so that SerializeDataSet can write the report and
 * DeserializeDataSet can read it back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using Cyvavo.TimeLimits.Common;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;

namespace Cyvavo.Diagnostics {
    public class ErrorServices {
        /// <summary>
        /// Each account, service and version step is wrapped so that a failure becomes an Overview
        /// row instead of ending the report. The event log loops have no such guard, so an
        /// exception while reading a log reaches the caller. For example, daysOfHistory 7 sets
        /// start to seven days before now; a negative value puts start in the future, which leaves
        /// no entry in range.
        /// </summary>
        public ErrorReport CreateErrorReport(int daysOfHistory, string customerEmail, string customerComment) {
            var report = new ErrorReport ();

            DateTime reportCreated = DateTime.UtcNow;
            DateTime start = reportCreated.AddDays (-daysOfHistory);

            try {
                foreach (var account in new AccountManager().GetAccounts())
                    report.Account.AddAccountRow (account.SecurityId.ToString (), account.FriendlyName, account.IsAdministrator);
            }
            catch (Exception ex) {
                report.Overview.AddOverviewRow ("Exception Retrieving Accounts", ex.ToString ());
            }

            try {
                foreach (var service in ServiceController.GetServices ())
                    report.Services.AddServicesRow (service.DisplayName, service.ServiceName, service.Status.ToString ());
            }
            catch (Exception ex) {
                report.Overview.AddOverviewRow ("Exception Retrieving Services", ex.ToString ());
            }

            string startMode = null, status = null;

            try {
                // If the service cannot be queried, startMode and status stay null and are
                // reported later as "Unknown".
                using (var svc = new ServiceControllerPlus ("timesupkidz")) {
                    startMode = svc.StartType.ToString ();
                    status = svc.Status.ToString ();
                }
            }
            catch (Exception ex) {
                report.Overview.AddOverviewRow ("Exception Retrieving Service Information", ex.ToString ());
            }

            // Removes the standard preamble Windows writes when a source's message DLL is missing,
            // leaving only the event's inserted strings.
            Regex rx = new Regex (@"The description for Event ID '\S+' in Source '.+' cannot be found.  The local computer may not have the necessary registry information or message DLL files to display the message, or you may not have permission to access them.  The following information is part of the event:");

            foreach (EventLogDetail evt in GetEvents("System", start)) {
                if (evt.IsTimeInRange)
                    report.EventLog.AddEventLogRow ("System", evt.Entry.Source, evt.Entry.TimeGenerated, 0, evt.Entry.InstanceId, evt.Entry.EntryType.ToString (), rx.Replace (evt.Entry.Message, ""));
            }

            DateTime? firstEventUtc = null;

            foreach (EventLogDetail evt in GetEvents("Application", start)) {
                if (evt.IsTimeInRange)
                    report.EventLog.AddEventLogRow ("Application", evt.Entry.Source, evt.Entry.TimeGenerated, 0, evt.Entry.InstanceId, evt.Entry.EntryType.ToString (), rx.Replace (evt.Entry.Message, ""));

                // The lower-casing makes the source match case-insensitive. Every Application
                // entry is checked, whether it is in range or not.
                if (evt.Entry.Source.ToLower () == "timesupkidz") {
                    DateTime timeGenerated = evt.Entry.TimeGenerated.ToUniversalTime ();

                    // Keeps the earliest TimesUpKidz entry seen, in UTC. It scans every
                    // Application entry, including those before the report window.
                    if (firstEventUtc == null || timeGenerated < firstEventUtc)
                        firstEventUtc = timeGenerated;
                }
            }

            // reportCreated is already UTC, so the first conversion leaves it unchanged; the Local
            // rows show the same instants in machine time.
            report.Overview.AddOverviewRow ("Created UTC", reportCreated.ToUniversalTime ().ToString (@"yyyy'-'MM'-'dd HH':'mm':'ss.fff"));
            report.Overview.AddOverviewRow ("Created Local", reportCreated.ToLocalTime ().ToString (@"yyyy'-'MM'-'dd HH':'mm':'ss.fff"));
            report.Overview.AddOverviewRow ("Report Start On UTC", start.ToUniversalTime ().ToString (@"yyyy'-'MM'-'dd HH':'mm':'ss.fff"));
            report.Overview.AddOverviewRow ("Report Start On Local", start.ToLocalTime ().ToString (@"yyyy'-'MM'-'dd HH':'mm':'ss.fff"));
            report.Overview.AddOverviewRow ("Customer Email", customerEmail);
            report.Overview.AddOverviewRow ("Customer Comment", customerComment);
            report.Overview.AddOverviewRow ("OS Version", Environment.OSVersion.VersionString);
            report.Overview.AddOverviewRow ("Services Timeout", GetServicesTimeoutMilliseconds().ToString ("n0"));
            report.Overview.AddOverviewRow ("TimesUpKidz Service Status", status ?? "Unknown");
            report.Overview.AddOverviewRow ("TimesUpKidz Service StartMode", startMode ?? "Unknown");
            report.Overview.AddOverviewRow ("TimesUpKidz First Event", firstEventUtc == null ? "Not found" : firstEventUtc.Value.ToString (@"yyyy'-'MM'-'dd HH':'mm':'ss.fff"));

            string path = "";

            try {
                path = GetExecutablePath ();
                var fileVersionInfo = FileVersionInfo.GetVersionInfo (path);
                report.Overview.AddOverviewRow ("Version", fileVersionInfo.FileVersion);
            }
            catch (Exception ex) {
                // If neither candidate path exists, GetVersionInfo throws, and the attempted path
                // is recorded with the exception.
                report.Overview.AddOverviewRow ("Version", string.Format ("Path: {0} Exception: {1}", path, ex.ToString ()));
            }

            report.Overview.AddOverviewRow ("Memory", new ComputerInfo ().TotalPhysicalMemory.ToString ("n0"));

            // Sorting on Generated merges the System and Application rows into one chronological
            // order. SortOrder then numbers them 0 to n-1, so rows from both logs share a single
            // sequence.
            var view = new DataView (report.EventLog, null, "Generated ASC", DataViewRowState.CurrentRows);

            for (int index = 0; index < view.Count; index++) ((ErrorReport.EventLogRow)view [index].Row).SortOrder = index;

            // This must run after all rows are added, because WriteXml in SerializeDataSet would
            // otherwise write characters that an XML reader rejects.
            RemoveInvalidXmlCharacters (report);

            return report;
        }

        /// <summary>
        /// The current directory is tried first. The Program Files path is returned without an
        /// existence check, so callers may get a path to a file that does not exist.
        /// </summary>
        public string GetExecutablePath() {
            var executablePath = Path.Combine (Environment.CurrentDirectory, "TimesUpKidz.exe");

            if (!File.Exists (executablePath)) executablePath = Path.Combine (
                Path.Combine (
                    Path.Combine (
                        Environment.GetFolderPath (Environment.SpecialFolder.ProgramFiles),
                        "Example Vendor Inc"),
                    "TimesUpKidz"),
                "TimesUpKidz.exe");

            return executablePath;
        }

        /// <summary>
        /// WriteSchema stores the table definitions, which DeserializeDataSet needs for ReadSchema.
        /// Disposing the GZipStream also closes the caller's stream.
        /// </summary>
        public void SerializeDataSet(DataSet report, Stream stream) {
            using (var zipStream = new GZipStream (stream, CompressionMode.Compress)) {
                report.WriteXml (zipStream, XmlWriteMode.WriteSchema);
                zipStream.Flush ();
            }
        }

        public DataSet DeserializeDataSet(Stream stream) {
            // The result is a plain DataSet rebuilt from the embedded schema, not an ErrorReport
            // instance. Disposing the GZipStream closes the input stream.
            using (var zipStream = new GZipStream (stream, CompressionMode.Decompress)) {
                var report = new DataSet ();
                report.ReadXml (zipStream, XmlReadMode.ReadSchema);

                return report;
            }
        }

        /// <summary>
        /// Entries are yielded lazily with a range flag rather than filtered, so callers can still
        /// look at entries older than onOrAfter. The EventLog is disposed when enumeration ends or
        /// the enumerator is disposed. Both times are compared in UTC.
        /// </summary>
        static IEnumerable<EventLogDetail> GetEvents (string logName, DateTime onOrAfter) {
            using (var log = new EventLog (logName, Environment.MachineName))
                foreach (EventLogEntry entry in log.Entries) {
                    var inRange = entry.TimeGenerated.ToUniversalTime () >= onOrAfter.ToUniversalTime ();

                    yield return new EventLogDetail{
                        Entry = entry,
                        IsTimeInRange = inRange
                    };
                }
        }

        static int GetServicesTimeoutMilliseconds() {
            object value = Registry.GetValue (Registry.LocalMachine.ToString () + @"\SYSTEM\CurrentControlSet\Control", "ServicesPipeTimeout", null);

            // A missing value or key gives null and the 30000 default. A value that is not a DWORD
            // makes the cast throw.
            return value == null ? 30000 : (int)value;
        }

        public static string RemoveInvalidXmlCharacters(string input) {
            if (input == null) return null;

            return Regex.Replace (
                input,
                @"[^" +
                    @"\u0009" +          // Tab
                    @"\u000A" +          // Line Feed
                    @"\u000D" +          // Carriage Return
                    @"\u0020-\uD7FF" +   // Space up to the surrogates
                    @"\uE000-\uFFFD" +   // Private use area through Specials, excluding the last two chars
                 @"]",
                "");
        }

        /// <summary>
        /// Rows are rewritten in place. Only string columns are visited, and null or DBNull cells
        /// are skipped.
        /// </summary>
        public static void RemoveInvalidXmlCharacters(DataSet dataSet) {
            foreach (DataTable table in dataSet.Tables)
                foreach (DataColumn column in table.Columns)
                    if (column.DataType == typeof (string))
                        foreach (DataRow row in table.Rows)
                            if (!row.IsNull (column))
                                row [column] = RemoveInvalidXmlCharacters ((string)row [column]);
        }

        /// <summary>
        /// Pairs an entry with whether it falls on or after the requested start.
        /// </summary>
        public class EventLogDetail {
            public EventLogEntry Entry { get; set; }
            public bool IsTimeInRange { get; set; }
        }
    }
}

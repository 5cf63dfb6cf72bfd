/*
 * Tests error-report building, serialization and submission, and the change-history page, each
 * against an event log of its own. The constructor points the platform's file-based event log at a
 * fresh temporary folder through an environment variable, and Dispose restores the variable and
 * deletes the folder. xUnit builds a new instance for each test, so entries written by one test
 * never reach another test's report.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cyvavo.Diagnostics;
using Xunit;

namespace Cyvavo.TimeLimits.Tests
{
	/// <summary>
	/// Error reports over an event log of this test's own (Mono's file-based event log).
	/// </summary>
	public class DiagnosticsTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "tuk-diag-" + Guid.NewGuid().ToString("N"));
		readonly string previousLog = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");

		public DiagnosticsTests()
		{
			Directory.CreateDirectory(Path.Combine(folder, "eventlog", "System"));
			Directory.CreateDirectory(Path.Combine(folder, "eventlog", "Application"));
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(folder, "eventlog"));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", previousLog);
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Finds a Name/Value row in the overview table by linear scan and returns null when the
		/// name is absent.
		/// </summary>
		static string Overview(DataTable overview, string name)
		{
			foreach (DataRow row in overview.Rows)
				if ((string)row["Name"] == name) return (string)row["Value"];
			return null;
		}

		[Fact]
		public void ReportHoldsTheOverviewAndEventsInTimeOrder()
		{
			using (var log = new EventLog("Application", ".", "TimesUpKidz"))
			{
				log.WriteEntry("first [tukevent:limitchange,Pat Parent]", EventLogEntryType.Warning);
				// The pause gives the two entries distinct times, so the order checked below is
				// unambiguous.
				Thread.Sleep(20);
				log.WriteEntry("second", EventLogEntryType.Error);
			}
			// Both entries written above must appear in the report's event table, and the first
			// must be found as the first event rather than reported as Not found.
			ErrorReport report = new ErrorServices().CreateErrorReport(30, "parent@example.com", "It stopped.");

			Assert.Equal("parent@example.com", Overview(report.Overview, "Customer Email"));
			Assert.Equal("It stopped.", Overview(report.Overview, "Customer Comment"));
			Assert.NotNull(Overview(report.Overview, "TimesUpKidz First Event"));
			Assert.NotEqual("Not found", Overview(report.Overview, "TimesUpKidz First Event"));
			Assert.True(report.Account.Count > 0);
			Assert.Equal(2, report.EventLog.Count);
			var view = new DataView(report.EventLog, null, "SortOrder ASC", DataViewRowState.CurrentRows);
			Assert.Contains("first", (string)view[0]["Message"]);
			Assert.Contains("second", (string)view[1]["Message"]);
		}

		[Fact]
		public void ChangeHistoryListsWhoChangedTheLimitsNamesWithSpacesIncluded()
		{
			using (var log = new EventLog("Application", ".", "TimesUpKidz"))
				log.WriteEntry("Server.TimeLimitService.SetLimits : Changed by Pat Parent\r\n[tukevent:limitchange,Pat Parent]", EventLogEntryType.Warning);
			using (var form = new Form())
			{
				var frame = new Cyvavo.TimeLimits.Navigator.Frame { Dock = DockStyle.Fill };
				form.Controls.Add(frame);
				form.Show();
				var page = new Cyvavo.TimeLimits.Administrator.TimeLimitChangeHistory();
				frame.Go(page);
				// The worker reads the log before this thread gets to the page's messages.
				Thread.Sleep(2000);
				var done = (Button)page.GetType().GetField("doneButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
				// The page shows its done button when loading ends; DoEvents pumps the page's
				// messages until then, giving up after 10 seconds so that the assertions below
				// report the failure.
				var until = DateTime.UtcNow.AddSeconds(10);
				while (!done.Visible && DateTime.UtcNow < until) Application.DoEvents();
				var events = (DataSet)page.GetType().GetField("eventsData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
				Assert.Equal(1, events.Tables["TimeLimitChangeHistory"].Rows.Count);
				// The name after the tag's comma keeps its inner space.
				Assert.Equal("Pat Parent", events.Tables["TimeLimitChangeHistory"].Rows[0]["Who"]);
			}
		}

		[Fact]
		public void SerializedReportReadsBackWithItsTables()
		{
			var services = new ErrorServices();
			// The control character does not survive serialization: the read-back comment has it
			// dropped, which leaves two spaces.
			ErrorReport report = services.CreateErrorReport(30, "parent@example.com", "bad \u0001 char");
			var stream = new MemoryStream();
			services.SerializeDataSet(report, stream);
			// The bytes are copied into a new stream so that reading starts at position zero
			// rather than where writing ended.
			DataSet back = services.DeserializeDataSet(new MemoryStream(stream.ToArray()));
			foreach (DataTable table in report.Tables)
				Assert.Equal(table.Rows.Count, back.Tables[table.TableName].Rows.Count);
			Assert.Equal("bad  char", Overview(back.Tables["Overview"], "Customer Comment"));
		}

		[Fact]
		public void ClientSubmitsToTheStandInWhichKeepsWhatWasSent()
		{
			var bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(DiagnosticsTests).Assembly.Location), "..", "..", "bin"));
			var received = Path.Combine(folder, "received");
			// The port 8731 and the received folder are passed to the web service program; the
			// first line it prints is taken as the sign that it is listening.
			var standIn = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" 8731 \"{1}\"", Path.Combine(bin, "TimesUpKidzWebService.exe"), received)) { UseShellExecute = false, RedirectStandardOutput = true });
			try
			{
				standIn.StandardOutput.ReadLine();
				var sent = new byte[] { 31, 139, 8, 0, 1, 2, 3 };
				var proxy = new Cyvavo.Diagnostics.TimesUpKidzWebService.WebService { Url = "http://localhost:8731/webservice.asmx" };
				// The same bytes must land in the first file in the received folder.
				Assert.True(proxy.SubmitErrorReport(sent));
				Assert.Equal(sent, File.ReadAllBytes(Directory.GetFiles(received)[0]));
			}
			finally
			{
				// Killing the process in finally stops it even when an assertion fails, which
				// frees the port.
				standIn.Kill();
			}
		}
	}
}

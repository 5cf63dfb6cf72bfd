using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace Cyvavo.TimeLimits.Common
{
	public static class Log
	{
		/// <summary>
		/// Adds an informational message to the trace log.
		/// The parameters are the same as string.Format .
		/// </summary>
		/// <param name="message">A format string, which may include parameter tokens.</param>
		/// <param name="args">Zero or more parameters.</param>
		public static void Information(string message, params object[] args)
		{
			ProcessTraceMessage(MessageType.Information, message, args);
		}

		/// <summary>
		/// Adds a warning message to the trace log.
		/// The parameters are the same as string.Format .
		/// </summary>
		/// <param name="message">A format string, which may include parameter tokens.</param>
		/// <param name="args">Zero or more parameters.</param>
		public static void Warning(string message, params object[] args)
		{
			ProcessTraceMessage(MessageType.Warning, message, args);
		}

		/// <summary>
		/// Adds an error message to the trace log.
		/// The parameters are the same as string.Format .
		/// </summary>
		/// <param name="message">A format string, which may include parameter tokens.</param>
		/// <param name="args">Zero or more parameters.</param>
		public static void Error(string message, params object[] args)
		{
			ProcessTraceMessage(MessageType.Error, message, args);
		}

		/// <summary>
		/// Log a problem.
		/// </summary>
		/// <param name="messageType">Classification of the message.</param>
		/// <param name="message">A format string, which may include parameter tokens.</param>
		/// <param name="args">Zero or more parameters.</param>
		private static void ProcessTraceMessage(MessageType messageType, string message, params object[] args)
		{
			// A Win32Exception while writing is taken to mean the event log refused the entry. The
			// write is retried once after switching the log to overwrite. If the policy was
			// already overwrite, the original exception is rethrown.
			try
			{
				WriteTraceMessage(messageType, message, args);
			}
			catch (System.ComponentModel.Win32Exception)
			{
				if (ChangeOverflowToOverwriteAsNeeded(waitForChangeToPropagate: true))
					WriteTraceMessage(messageType, message, args);
				else
					throw;
			}
		}

		/// <summary>
		/// Log a problem.
		/// </summary>
		/// <param name="messageType">Classification of the message.</param>
		/// <param name="message">A format string, which may include parameter tokens.</param>
		/// <param name="args">Zero or more parameters.</param>
		private static void WriteTraceMessage(MessageType messageType, string message, params object[] args)
		{
			// Without arguments the message goes out unformatted, so braces in plain text do not
			// throw a FormatException.
			bool hasVariables = (args != null) && (args.Length > 0);

			switch (messageType)
			{
				case MessageType.Information:
					if (hasVariables)
						Trace.TraceInformation(message, args);
					else
						Trace.TraceInformation(message);

					break;
				case MessageType.Warning:
					if (hasVariables)
						Trace.TraceWarning(message, args);
					else
						Trace.TraceWarning(message);
					break;
				case MessageType.Error:
					if (hasVariables)
						Trace.TraceError(message, args);
					else
						Trace.TraceError(message);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// When the Application event log is not set to overwrite entries as needed, new entries may be
		/// thrown away once it is full. Error messages aren't going to be very useful if we're
		/// not capturing them, so the setting is changed automatically.
		/// </summary>
		/// <param name="waitForChangeToPropagate">Wait for 5 seconds, so that an immediate attempt to log will work properly. This is needed for early exception logging.
		/// Otherwise this method must only be used asynchronously, so that the rest of the application can continue working normally.</param>
		/// <returns>True if this process had to change the value.</returns>
		public static bool ChangeOverflowToOverwriteAsNeeded(bool waitForChangeToPropagate = true)
		{
			using (var eventLog = new EventLog("Application", Environment.MachineName))
			{
				// This requires administrative privileges.
				if (eventLog.OverflowAction != OverflowAction.OverwriteAsNeeded)
				{
					// The 7 is the retention argument ModifyOverflowPolicy requires alongside the
					// action.
					eventLog.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 7);
					if (waitForChangeToPropagate)
						System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));

					// False means the policy was already OverwriteAsNeeded and nothing was
					// changed.
					return true;
				}
				else
					return false;
			}
		}

		enum MessageType
		{
			Information,
			Warning,
			Error,
		}
	}
}

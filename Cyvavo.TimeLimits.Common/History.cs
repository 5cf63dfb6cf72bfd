using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// Every account's usage log, with the log of the account being recorded now.
	/// </summary>
	[Serializable]
	public class History : IEnumerable<UsageLog>, ICloneable
	{
		private Dictionary<SecurityIdSerializable, UsageLog> logs = new Dictionary<SecurityIdSerializable, UsageLog>();

		/// <summary>
		/// The log being recorded, or null when nobody is signed in.
		/// </summary>
		public UsageLog CurrentLog { get; set; }

		/// <summary>
		/// When the logs were last brought up to date (UTC).
		/// </summary>
		public DateTime? LastUpdated { get; set; }

		public bool Contains(SecurityIdentifier securityId)
		{
			return logs.ContainsKey(securityId);
		}

		public UsageLog this[SecurityIdentifier securityId]
		{
			get { return logs[securityId]; }
		}

		public void Add(UsageLog log)
		{
			logs.Add(log.SecurityId, log);
		}

		/// <summary>
		/// A null log is ignored.
		/// </summary>
		public void Remove(UsageLog log)
		{
			if (log != null)
				logs.Remove(log.SecurityId);
		}

		public UsageLog Find(SecurityIdentifier securityId)
		{
			return Find(securityId, null);
		}

		public UsageLog Find(SecurityIdentifier securityId, UsageLog defaultIfMissing)
		{
			UsageLog log;
			return logs.TryGetValue(securityId, out log) ? log : defaultIfMissing;
		}

		public TimeSpan Total(SecurityIdentifier securityId, TimeRange range)
		{
			var log = Find(securityId);
			return log == null ? TimeSpan.Zero : log.Total(range);
		}

		/// <summary>
		/// Copies every log, and points the copy's CurrentLog at its own copy.
		/// </summary>
		public object Clone()
		{
			var result = new History { LastUpdated = LastUpdated };
			foreach (var log in logs.Values)
				result.Add(log.Clone());
			if (CurrentLog != null)
				result.CurrentLog = result[CurrentLog.SecurityId];
			return result;
		}

		public IEnumerator<UsageLog> GetEnumerator()
		{
			return logs.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

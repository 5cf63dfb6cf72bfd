/*
 * Fetches the account list from the IAccountManager on demand and keeps the latest snapshot,
 * replacing it only when AccountDictionary.AreIdentical reports the new one differs, so callers
 * keep getting the same read-only wrapper while nothing has changed. ScheduleQuery runs the same
 * query on a thread-pool thread after an optional delay and hands the result to a callback. The
 * sync lock guards both cached fields.
 */
using System;
using System.Threading;
using Cyvavo.TimeLimits.Common;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Cyvavo.TimeLimits.Administrator
{
	public class AccountsCache : IAccountsCache
	{
		public AccountsCache(IAccountManager accountManager)
		{
			lock (sync)
			{
				if (accountManager == null)
				{
					throw new ArgumentNullException("accountManager");
				}

				this.accountManager = accountManager;
			}
		}

		public IList<Account> QueryAccountsNow()
		{
			// Fetched outside the lock so a slow manager call does not block other callers, though
			// concurrent callers may each fetch.
			AccountDictionary latestAccountsCache = accountManager.GetAccounts();
			IList<Account> accountsCacheToReturn;

			lock (sync)
			{
				if (!AccountDictionary.AreIdentical(accountsCache, latestAccountsCache))
				{
					accountsCache = latestAccountsCache;
					accountsCacheReadOnly = new ReadOnlyCollection<Account>(accountsCache);
				}

				// Read under the lock so the returned wrapper matches the snapshot just compared.
				accountsCacheToReturn = accountsCacheReadOnly;
			}

			return accountsCacheToReturn;
		}

		public void ScheduleQuery(TimeSpan delay, Action<IList<Account>> callback)
		{
			if (delay < TimeSpan.Zero)
			{
				throw new ArgumentOutOfRangeException("delay", "Must be zero or positive.");
			}
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}

			ThreadPool.QueueUserWorkItem(delegate(object state)
			{
				if (delay > TimeSpan.Zero)
				{
					Thread.Sleep(delay);
				}

				// The callback runs on the pool thread, not the caller's thread.
				callback(QueryAccountsNow());
			});
		}

		private IAccountManager accountManager;
		private AccountDictionary accountsCache;
		private ReadOnlyCollection<Account> accountsCacheReadOnly;

		private object sync = new Object();
	}
}

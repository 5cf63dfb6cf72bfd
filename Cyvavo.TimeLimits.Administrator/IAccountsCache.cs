using System;
using System.Collections.Generic;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// The computer's accounts, asked for now or in the background.
	/// </summary>
	public interface IAccountsCache
	{
		IList<Account> QueryAccountsNow();

		void ScheduleQuery(TimeSpan delay, Action<IList<Account>> callback);
	}
}

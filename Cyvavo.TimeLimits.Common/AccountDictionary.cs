using System;
using System.Collections.ObjectModel;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// Accounts in the order found, one per security id.
	/// </summary>
	[Serializable]
	public class AccountDictionary : KeyedCollection<SecurityIdentifier, Account>
	{
		protected override SecurityIdentifier GetKeyForItem(Account item)
		{
			return item.SecurityId;
		}

		/// <summary>
		/// True when both hold equal accounts in the same order, or both are null.
		/// </summary>
		public static bool AreIdentical(AccountDictionary a, AccountDictionary b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (a == null || b == null || a.Count != b.Count) return false;
			for (int i = 0; i < a.Count; i++)
				if (a[i] != b[i]) return false;
			return true;
		}
	}
}

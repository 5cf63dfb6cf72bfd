/*
 * Lists the enabled local user accounts that parental controls can apply to, each as an Account
 * holding its SID, a display name and an administrator flag. GetAccounts tries WMI first: it
 * resolves the Administrators, Users and Guests group names from their well-known SIDs and
 * collects each group's members. If that throws, it falls back to the NetUserEnum network API.
 * Both paths drop names that match service or product account patterns, and both use the short
 * name when the full name is empty.
 */
using System;
using System.Management;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// Lists the user accounts maintained by this parental control system.
	/// </summary>
	public class AccountManager : IAccountManager
	{
		public AccountDictionary GetAccounts()
		{
			try
			{
				// Any exception on the WMI path moves to the fallback, including the
				// ArgumentOutOfRangeException from GetGroupNameFromSid when a group SID is not
				// found.
				return this.GetAccountsViaWMI ();
			}
			catch (Exception e)
			{
				Log.Warning (string.Format ("Common.AccountManager.GetAccounts : WMI Failure\r\n{0}", e .ToString()));
				return this.GetAccountsViaNetworkApi();
			}
		}

		public AccountDictionary GetAccountsViaNetworkApi ()
		{
			int entriesRead;
			int totalEntries;
			int resumeHandle;
			IntPtr bufPtr;
			// Level 2 (USER_INFO_2), normal user accounts only, no buffer size limit.
			NetworkApi.NetUserEnum (null, 2, 2, out bufPtr, -1, out entriesRead, out totalEntries, out resumeHandle);

			// The array is sized by entriesRead, so when nothing is read the result is an empty
			// dictionary.
			var entries = new NetworkApi.USER_INFO_2[entriesRead];

			var accountDictionary = new AccountDictionary ();

			if (entriesRead > 0)
			{
				var iter = bufPtr;
				for (var i = 0; i < entriesRead; ++i)
				{
					// The USER_INFO_2 records sit back to back in the buffer, so the pointer moves
					// by one struct size per record. Marshaling makes managed copies, so the names
					// stay usable after the buffer is freed below.
					entries [i] = (NetworkApi.USER_INFO_2)Marshal.PtrToStructure (iter, typeof (NetworkApi.USER_INFO_2));
					iter += Marshal.SizeOf (typeof (NetworkApi.USER_INFO_2));
				}
			}

			NetworkApi.NetApiBufferFree (bufPtr);
			foreach (var entry in entries)
			{
				// In the Win32 user flags, 2 is UF_ACCOUNTDISABLE and 512 is UF_NORMAL_ACCOUNT.
				var isDisabled = ((entry.usri2_flags & 2) != 0);
				var isNormalAccount = ((entry.usri2_flags & 512) != 0);

				// Only enabled, normal user accounts are listed.
				if (isNormalAccount && !isDisabled)
				{
					try
					{
						var account = new NTAccount (entry.usri2_name);
						var securityIdentifier = NetworkApi.LookupSecurityId (account.Value);

						var shortName = entry.usri2_name;
						var fullName = entry.usri2_full_name;
						// A usri2_priv of 2 is USER_PRIV_ADMIN. On this path the admin flag comes
						// from the privilege level, while the WMI path takes it from group
						// membership.
						var isAdministrator = (entry.usri2_priv == 2);

						if (string.IsNullOrEmpty (fullName))
							fullName = shortName;

						var isUnusualAccount = IsUnusualAccount (isAdministrator, shortName, securityIdentifier);
						if (!isUnusualAccount)
							accountDictionary.Add (new Account (securityIdentifier, fullName, isAdministrator));
					} catch (IdentityNotMappedException)
					{
						// There might have been some weird SID system user, IIS Application pool or similar account.
						Log.Warning (string.Format ("Common.AccountManager.GetAccountsViaNetworkApi : IdentityNotMappedException on {0}", entry .usri2_name ?? "(null)"));
					}
				}
			}

			return accountDictionary;
		}

		public AccountDictionary GetAccountsViaWMI()
		{
			// The groups are located by well-known SID rather than by a fixed name, because the
			// WMI association query below needs each group's actual name on this machine.
			String administratorsGroupName = GetGroupNameFromSid(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null));
			String standardUsersGroupName = GetGroupNameFromSid(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null));
			String guestsGroupName = GetGroupNameFromSid(new SecurityIdentifier(WellKnownSidType.BuiltinGuestsSid, null));

			var accounts = new AccountDictionary ();
			// Order matters here. GetUsersInGroup skips SIDs that are already present, so a user
			// in both Administrators and Users keeps the administrator flag from this first pass.
			GetUsersInGroup(accounts, System.Environment.MachineName, administratorsGroupName, hasAdministrativePrivileges: true);
			GetUsersInGroup(accounts, System.Environment.MachineName, standardUsersGroupName, hasAdministrativePrivileges: false);
			GetUsersInGroup(accounts, System.Environment.MachineName, guestsGroupName, hasAdministrativePrivileges: false);
			return accounts;
		}

		public static void GetUsersInGroup(AccountDictionary accounts, string domainName, string groupName, bool hasAdministrativePrivileges)
		{
			// For example, domain PC and group Users give
			// GroupComponent="Win32_Group.Domain='PC',Name='Users'".
			var queryString = string.Format("GroupComponent=\"Win32_Group.Domain='{0}',Name='{1}'\"", EscapeQueryPathValue(domainName), EscapeQueryPathValue(groupName));
			var query = new SelectQuery("Win32_GroupUser", queryString);

			using (var searcher = new ManagementObjectSearcher(query))
			{
				foreach(ManagementObject accountAssociation in searcher.Get())
				{
					// PartComponent is an object path, and it can name a nested group as well as a
					// user, so only Win32_UserAccount paths are opened.
					var partComponent = new ManagementPath(accountAssociation["PartComponent"].ToString());

					if (partComponent.ClassName == "Win32_UserAccount")
					{
						using (var account = new ManagementObject(partComponent))
						{
							var shortName = account["Name"] as string;
							var fullName = account["FullName"] as string;

							// AccountType 512 is a normal account.
							var isUserSid = (byte)account["SIDType"] == 1;   // 1 is SidTypeUser
							var isUserAccount = (uint)account["AccountType"] == 512;
							var isLocalAccount = (bool)account["LocalAccount"];
							var isDisabled = (bool)account["Disabled"];
							var isOperational = account["Status"] as string == "OK";
							var securityId = new SecurityIdentifier(account["SID"] as string);

							if (string.IsNullOrEmpty(fullName))
								fullName = shortName;

							var isUnusualAccount = IsUnusualAccount(hasAdministrativePrivileges, shortName, securityId);
							// The account is added once per SID, and only when it is enabled,
							// local, a normal user account and reports status OK.
							if (!accounts.Contains(securityId) && !isDisabled && isUserSid && isUserAccount && isLocalAccount && isOperational && !isUnusualAccount)
							{
								accounts.Add (new Account (securityId, fullName, hasAdministrativePrivileges));
							}
						}
					}
				}
			}
		}

		private static string EscapeQueryPathValue(string value)
		{
			if (value == null)
				return null;

			// Backslashes are escaped twice. The first pass escapes for the single-quoted path
			// value and the second for the double-quoted query string, so a\b becomes a\\b and
			// then a\\\\b.
			var pathValue = value.Replace("\\", "\\\\").Replace("'", "\\'");
			return pathValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		private static bool IsUnusualAccount(bool isAdministrator, string shortName, SecurityIdentifier securityId)
		{
			// A null name becomes empty, which matches none of the patterns.
			shortName = shortName == null ? string.Empty : shortName.Trim().ToLower();

			// Every pattern is a substring match except "sonos", which must equal the whole
			// lowercased name.
			return (shortName.Contains ("asp.net") || shortName.Contains ("aspnet") || shortName.Contains ("networkservice") || shortName.Contains ("sqlserver") || shortName.Contains ("mssql") || shortName.Contains ("homegroupuser$") || shortName.Equals ("sonos") || shortName.Contains ("logmeinremoteuser") || shortName.Contains ("vmware_user") || shortName.Contains ("iusr_"));
		}

		/// <summary>
		/// Get group name from group SID.
		/// </summary>
		/// <param name="sid">A System.Security.Principal.SecurityIdentifier object.</param>
		/// <returns>Name of the local group with specified SID, or throws ArgumentOutOfRangeException if not found.</returns>
		public static String GetGroupNameFromSid(SecurityIdentifier sid)
		{
			// All local groups are scanned, and SIDs are compared trimmed and case-insensitively.
			// The first match returns its name.
			using (var groupquery = new ManagementObjectSearcher("SELECT * FROM Win32_Group"))
			{
				foreach (ManagementObject group in groupquery.Get())
				{
					var sidcurrent = group["SID"] as String;

					if (sidcurrent != null
						&& sidcurrent.ToLower().Trim() == sid.Value.ToLower().Trim())
						return group["Name"] as String;
				}
			}

			throw new ArgumentOutOfRangeException ("sid", string.Format ("Could not get the group name for sid: {0}", sid.Value));
		}
	}
}

/*
 * Declares the native calls for listing user accounts and looking up account names, and wraps the
 * name-to-SID lookup. LookupSecurityId gives LookupAccountName a SID buffer of the largest SID
 * size and a 256-character domain buffer. It passes null as the system name, so the lookup runs on
 * the local machine. It then builds a SecurityIdentifier from the filled bytes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// The Network Management and account lookup functions of netapi32 and advapi32.
	/// </summary>
	public static class NetworkApi
	{
		/// <summary>
		/// Sequential Unicode layout makes the fields match the native level-2 user record in
		/// declaration order; reordering, adding or removing a field would shift every field after
		/// it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct USER_INFO_2
		{
			public string usri2_name;
			public string usri2_password;
			public int usri2_password_age;
			public int usri2_priv;
			public string usri2_home_dir;
			public string usri2_comment;
			public int usri2_flags;
			public string usri2_script_path;
			public int usri2_auth_flags;
			public string usri2_full_name;
			public string usri2_usr_comment;
			public string usri2_parms;
			public string usri2_workstations;
			public int usri2_last_logon;
			public int usri2_last_logoff;
			public int usri2_acct_expires;
			public int usri2_max_storage;
			public int usri2_units_per_week;
			public IntPtr usri2_logon_hours;
			public int usri2_bad_pw_count;
			public int usri2_num_logons;
			public string usri2_logon_server;
			public int usri2_country_code;
			public int usri2_code_page;
		}

		/// <summary>
		/// The buffer that NetUserEnum returns through bufptr belongs to the system and is released
		/// with NetApiBufferFree.
		/// </summary>
		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		public static extern int NetUserEnum(string servername, int level, int filter, out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries, out int resume_handle);

		[DllImport("netapi32.dll")]
		public static extern int NetApiBufferFree(IntPtr buffer);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool LookupAccountName(string lpSystemName, string lpAccountName, byte[] sid, ref int cbSid, StringBuilder referencedDomainName, ref int cchReferencedDomainName, out int peUse);

		/// <summary>
		/// The account's SID by its name.
		/// </summary>
		/// <exception cref="IdentityNotMappedException">No such account</exception>
		public static SecurityIdentifier LookupSecurityId(string accountName)
		{
			// MaxBinaryLength is the largest size a SID can have, so one call always has room; the
			// size in sidLength goes in as the buffer size and comes back as the bytes written.
			var sid = new byte[SecurityIdentifier.MaxBinaryLength];
			var sidLength = sid.Length;
			var domain = new StringBuilder(256);
			var domainLength = domain.Capacity;
			int use;
			// Any failure of the call, not only an unknown name, ends as
			// IdentityNotMappedException; the Win32 error code is not read.
			if (!LookupAccountName(null, accountName, sid, ref sidLength, domain, ref domainLength, out use))
			{
				throw new IdentityNotMappedException(accountName);
			}
			// The SID starts at offset 0, and its own length fields decide how many bytes are
			// read, so the unused tail of the buffer is ignored.
			return new SecurityIdentifier(sid, 0);
		}
	}
}

/*
 * Represents a Windows user account by its security identifier, a display name with any domain or
 * machine prefix removed, and an administrator flag. The identifier is stored as a
 * SecurityIdSerializable converted from the SecurityIdentifier passed in, and the SecurityId
 * property and both implicit conversions hand it back out. Equality compares identifier,
 * administrator flag and name, while the hash uses the identifier alone; this stays consistent
 * because equal accounts share an identifier.
 */
using System;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
	[Serializable]
	public class Account : IEquatable<Account>
	{
		private SecurityIdSerializable securityIdSerializable;

		public bool IsAdministrator { get; private set; }

		public string FriendlyName { get; private set; }

		public Account(SecurityIdentifier securityId, string friendlyName, bool isAdministrator)
		{
			if (securityId == null)
			{
				throw new ArgumentNullException("securityId");
			}
			if (friendlyName == null)
			{
				throw new ArgumentNullException("friendlyName");
			}
			// Drops everything up to and including the first backslash, then trims; for example
			// "PC\ Alice " becomes "Alice", and a name without a backslash is only trimmed.
			FriendlyName = (friendlyName.Contains("\\") ? friendlyName.Remove(0, friendlyName.IndexOf("\\") + 1).Trim() : friendlyName.Trim());
			IsAdministrator = isAdministrator;
			securityIdSerializable = securityId;
		}

		public bool IsDeprecatedAdministrator
		{
			get
			{
				// Relative ID 500 is the well-known built-in Administrator account; the S-1-5-
				// prefix limits the check to NT-authority identifiers, and the IsAdministrator
				// flag must also be set.
				if (IsAdministrator && securityIdSerializable.Sddl.StartsWith("S-1-5-"))
				{
					return securityIdSerializable.Sddl.EndsWith("-500");
				}
				return false;
			}
		}

		public bool IsGuest
		{
			get
			{
				// Relative ID 501 is the well-known built-in Guest account; unlike the check
				// above, this one ignores the administrator flag.
				if (securityIdSerializable.Sddl.StartsWith("S-1-5-"))
				{
					return securityIdSerializable.Sddl.EndsWith("-501");
				}
				return false;
			}
		}

		public SecurityIdentifier SecurityId => securityIdSerializable.SecurityId;

		public static implicit operator SecurityIdentifier(Account account)
		{
			return account.SecurityId;
		}

		public static implicit operator SecurityIdSerializable(Account account)
		{
			return account.SecurityId;
		}

		public override string ToString()
		{
			// An asterisk straight after the name marks an administrator.
			return $"{FriendlyName}{(IsAdministrator ? "*" : "")} {securityIdSerializable.SecurityId.Value}";
		}

		public override bool Equals(object obj)
		{
			return this == (obj as Account);
		}

		public bool Equals(Account other)
		{
			return this == other;
		}

		public static bool operator ==(Account x, Account y)
		{
			// Reference checks avoid recursing into this operator; two nulls are equal, and
			// exactly one null is unequal.
			bool xIsNull = object.ReferenceEquals(x, null);
			bool yIsNull = object.ReferenceEquals(y, null);
			if (xIsNull && yIsNull)
			{
				return true;
			}
			if (xIsNull ^ yIsNull)
			{
				return false;
			}
			return x.securityIdSerializable == y.securityIdSerializable && x.IsAdministrator == y.IsAdministrator && x.FriendlyName == y.FriendlyName;
		}

		public static bool operator !=(Account x, Account y)
		{
			return !(x == y);
		}

		public override int GetHashCode()
		{
			return securityIdSerializable.GetHashCode();
		}
	}
}

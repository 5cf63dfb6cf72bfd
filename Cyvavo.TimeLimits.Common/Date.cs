/*
 * A calendar day in local time, stored as the local midnight at its start, so any two instants on
 * the same local day give equal, hash-equal and equally ordered values. The implicit conversion
 * lets a DateTime be passed where a Date is expected, under the same Kind rules as the
 * constructor.
 */
using System;

namespace Cyvavo.TimeLimits.Common
{
	[Serializable]
	public struct Date : IEquatable<Date>, IComparable<Date>
	{
		private readonly DateTime midnightLocal;

		public Date(DateTime value)
		{
			// The extremes are relabelled Local rather than converted, so they keep their exact
			// value; any other value must say whether it is Local or Utc. A Utc value is converted
			// first, e.g. 23:30 Utc in a UTC+2 zone becomes 01:30 local and so falls on the
			// following day.
			if (value == DateTime.MinValue || value == DateTime.MaxValue)
			{
				value = DateTime.SpecifyKind(value, DateTimeKind.Local);
			}
			else if (value.Kind == DateTimeKind.Unspecified)
			{
				throw new ArgumentOutOfRangeException("value", "Must be local or universal time");
			}
			midnightLocal = value.ToLocalTime().Date;
		}

		public Date(int year, int month, int day)
			: this(new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Local))
		{
		}

		public static implicit operator Date(DateTime value)
		{
			return new Date(value);
		}

		public DateTime StartLocal => midnightLocal;

		public bool Equals(Date other)
		{
			return other.midnightLocal == midnightLocal;
		}

		public override bool Equals(object otherObject)
		{
			if (otherObject is Date date)
			{
				return midnightLocal == date.midnightLocal;
			}
			return false;
		}

		public static bool operator ==(Date a, Date b)
		{
			return a.midnightLocal == b.midnightLocal;
		}

		public static bool operator !=(Date a, Date b)
		{
			return !(a == b);
		}

		public override int GetHashCode()
		{
			return midnightLocal.GetHashCode();
		}

		public override string ToString()
		{
			return midnightLocal.ToString();
		}

		public int CompareTo(Date other)
		{
			return midnightLocal.CompareTo(other.midnightLocal);
		}
	}
}

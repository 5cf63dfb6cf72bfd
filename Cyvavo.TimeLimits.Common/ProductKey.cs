/*
 * Pairs a licensee name with a serial, keeping the name trimmed and the serial in the form
 * Base32.Normalize returns, so equality and hashing work on those normalized values rather than on
 * the input as typed. SerialPrettyPrint gives a display form from Base32.PrettyPrint; both strings
 * are null-checked up front.
 */
using System;

namespace Cyvavo.TimeLimits.Common
{
	[Serializable]
	public class ProductKey : IEquatable<ProductKey>
	{
		public string LicensedTo { get; private set; }

		public string Serial { get; private set; }

		public string SerialPrettyPrint => Base32.PrettyPrint(Serial);

		public ProductKey(string licensedTo, string serial)
		{
			if (licensedTo == null)
			{
				throw new ArgumentNullException("licensedTo");
			}
			if (serial == null)
			{
				throw new ArgumentNullException("serial");
			}
			LicensedTo = licensedTo.Trim();
			Serial = Base32.Normalize(serial);
		}

		public override string ToString()
		{
			return $"LicensedTo: {LicensedTo} Serial: {Serial}";
		}

		public override int GetHashCode()
		{
			return LicensedTo.GetHashCode() ^ Serial.GetHashCode();
		}

		public bool Equals(ProductKey other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return this == (obj as ProductKey);
		}

		public static bool operator ==(ProductKey x, ProductKey y)
		{
			bool flag = object.ReferenceEquals(x, null);
			bool flag2 = object.ReferenceEquals(y, null);
			if (flag && flag2)
			{
				return true;
			}
			if (flag ^ flag2)
			{
				return false;
			}
			// Ordinal, case-sensitive comparison on both fields; the XOR hash above uses the same
			// two fields, so equal keys hash alike.
			return x.Serial == y.Serial && x.LicensedTo == y.LicensedTo;
		}

		public static bool operator !=(ProductKey x, ProductKey y)
		{
			return !(x == y);
		}
	}
}

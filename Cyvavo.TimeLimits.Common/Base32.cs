using System;
using System.Text;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// Product key text: five bits a letter, A-Z then 2-7.
	/// </summary>
	public static class Base32
	{
		private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

		private const int GroupLength = 4;

		public static string Encode(byte[] data)
		{
			if (data == null) throw new ArgumentNullException("data");
			var result = new StringBuilder();
			int buffer = 0, bits = 0;
			foreach (var b in data)
			{
				buffer = (buffer << 8) | b;
				bits += 8;
				while (bits >= 5)
				{
					bits -= 5;
					result.Append(Alphabet[(buffer >> bits) & 31]);
				}
			}
			if (bits > 0)
				result.Append(Alphabet[(buffer << (5 - bits)) & 31]);
			return result.ToString();
		}

		/// <summary>
		/// Left-over bits that do not make a whole byte are dropped.
		/// </summary>
		/// <exception cref="ArgumentException">A letter is not in the alphabet</exception>
		public static byte[] Decode(string text)
		{
			text = Normalize(text);
			var result = new byte[text.Length * 5 / 8];
			int buffer = 0, bits = 0, index = 0;
			foreach (var c in text)
			{
				int value = Alphabet.IndexOf(c);
				if (value < 0) throw new ArgumentException("Not a Base32 letter: " + c, "text");
				buffer = (buffer << 5) | value;
				bits += 5;
				if (bits >= 8)
				{
					bits -= 8;
					result[index++] = (byte)(buffer >> bits);
				}
			}
			return result;
		}

		/// <summary>
		/// Upper case, without spaces or dashes.
		/// </summary>
		public static string Normalize(string text)
		{
			if (text == null) throw new ArgumentNullException("text");
			var result = new StringBuilder();
			foreach (var c in text.ToUpperInvariant())
				if (!char.IsWhiteSpace(c) && c != '-')
					result.Append(c);
			return result.ToString();
		}

		/// <summary>
		/// Normalized, in groups of four joined by dashes.
		/// </summary>
		public static string PrettyPrint(string text)
		{
			text = Normalize(text);
			var result = new StringBuilder();
			for (int i = 0; i < text.Length; i += GroupLength)
			{
				if (i > 0) result.Append('-');
				result.Append(text, i, Math.Min(GroupLength, text.Length - i));
			}
			return result.ToString();
		}
	}
}

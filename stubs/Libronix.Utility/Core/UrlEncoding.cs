// Stands in for Libronix.Utility.UrlEncoding (outside utility library): URL-encoding of UTF-8 text.
using System;
using System.Collections.Generic;
using System.Text;

namespace Libronix.Utility
{
	public static class UrlEncoding
	{
		public static string Encode(string value) => Encode(value, s_defaultSettings);

		/// <summary>
		/// Keeps ASCII letters, digits and "-_.!*()" and percent-encodes the other UTF-8 bytes.
		/// </summary>
		public static string Encode(string value, UrlEncodingSettings settings)
		{
			if (value == null)
				return null;
			string hexFormat = settings.UppercaseHexDigits ? "X2" : "x2";
			var text = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value))
			{
				char ch = (char) b;
				if (ch >= 'a' && ch <= 'z' || ch >= 'A' && ch <= 'Z' || ch >= '0' && ch <= '9' || "-_.!*()".IndexOf(ch) != -1)
					text.Append(ch);
				else if (ch == ' ' && settings.EncodeSpaceAsPlus)
					text.Append('+');
				else
					text.Append('%').Append(b.ToString(hexFormat, System.Globalization.CultureInfo.InvariantCulture));
			}
			return text.ToString();
		}

		public static string Decode(string value) => Decode(value, s_defaultSettings);

		/// <summary>
		/// Decodes %XX sequences as UTF-8 (and '+' as a space when the settings encode spaces that way).
		/// </summary>
		public static string Decode(string value, UrlEncodingSettings settings)
		{
			if (value == null)
				return null;
			var bytes = new List<byte>(value.Length);
			for (int index = 0; index < value.Length; index++)
			{
				char ch = value[index];
				if (ch == '%' && index + 2 < value.Length && IsHex(value[index + 1]) && IsHex(value[index + 2]))
				{
					bytes.Add(Convert.ToByte(value.Substring(index + 1, 2), 16));
					index += 2;
				}
				else if (ch == '+' && settings.EncodeSpaceAsPlus)
				{
					bytes.Add((byte) ' ');
				}
				else
				{
					int length = char.IsHighSurrogate(ch) && index + 1 < value.Length ? 2 : 1;
					bytes.AddRange(Encoding.UTF8.GetBytes(value.Substring(index, length)));
					index += length - 1;
				}
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		static bool IsHex(char ch) => ch >= '0' && ch <= '9' || ch >= 'a' && ch <= 'f' || ch >= 'A' && ch <= 'F';

		static readonly UrlEncodingSettings s_defaultSettings = new UrlEncodingSettings { EncodeSpaceAsPlus = false, UppercaseHexDigits = true };
	}
}

// Stands in for Lorvinix.Sync.SyncUtility (outside sync library): rules for sync item IDs.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Lorvinix.Sync
{
	/// <summary>
	/// Helpers for sync item IDs. A legal ID has 1 to 200 characters, each an ASCII letter or digit or one of
	/// "-", "_", ".", "~".
	/// </summary>
	public static class SyncUtility
	{
		/// <summary>
		/// The maximum length of a sync item ID.
		/// </summary>
		public const int MaxIdLength = 200;

		/// <summary>
		/// Returns true if the text is a legal sync item ID.
		/// </summary>
		public static bool IsLegalId(string id)
		{
			return !string.IsNullOrEmpty(id) && id.Length <= MaxIdLength && id.All(IsLegalIdChar);
		}

		/// <summary>
		/// Creates a legal ID from any text, always the same ID for the same text: letters, digits, "-", "_"
		/// and "." are kept, every other character is written as "~" and the two hex digits of each of its
		/// UTF-8 bytes. An ID that would be too long is cut and ends with "~~" and the SHA-1 of the text.
		/// </summary>
		public static string CreateLegalIdFromText(string text)
		{
			if (text == null)
				throw new ArgumentNullException(nameof(text));
			var id = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(text))
			{
				char ch = (char) b;
				if (b < 0x80 && IsLegalIdChar(ch) && ch != '~')
					id.Append(ch);
				else
					id.Append('~').Append(b.ToString("X2"));
			}
			if (id.Length == 0)
				return "~";
			if (id.Length > MaxIdLength)
			{
				string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
				return id.ToString(0, MaxIdLength - hash.Length - 2) + "~~" + hash;
			}
			return id.ToString();
		}

		static bool IsLegalIdChar(char ch)
		{
			return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || ch == '-' || ch == '_' || ch == '.' || ch == '~';
		}
	}
}

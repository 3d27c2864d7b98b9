using System;
using System.Linq;
using System.Text;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Packs the parts of a paging key into one URL-safe string and back; a null part stays null.
	/// </summary>
	internal static class NotesKeyEncoding
	{
		public static string Encode(params string[] parts)
		{
			var text = string.Join("\u001F", parts.Select(x => x is null ? "\u0000" : x));
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}

		public static string[] TryDecode(string key, int count)
		{
			if (string.IsNullOrEmpty(key))
				return null;
			try
			{
				var base64 = key.Replace('-', '+').Replace('_', '/');
				base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
				var parts = Encoding.UTF8.GetString(Convert.FromBase64String(base64)).Split('\u001F');
				return parts.Length == count ? parts.Select(x => x == "\u0000" ? null : x).ToArray() : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}
	}
}

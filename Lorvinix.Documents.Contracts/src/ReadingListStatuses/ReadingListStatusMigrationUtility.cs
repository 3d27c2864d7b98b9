using System;
using System.Text.RegularExpressions;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
	/// <summary>
	/// Contains information and methods for upgrading older reading list status data to the new format.
	/// </summary>
	public sealed class ReadingListStatusMigrationUtility
	{
		/// <summary>
		/// The status group accepts only 0, 1 or 2, so the int.Parse below cannot fail on a matched
		/// string; the greedy title and author groups mean an extra '!' ends up in the title.
		/// </summary>
		private static readonly Regex s_reStatusValue = new Regex(@"^(?<title>.*)!(?<author>.*)!http://topics\.lorvinix\.com/(?<link>.*)!(?<status>[012])$");
		private const int c_prefixLength = 26;
		private const int c_suffixLength = 8;

		/// <summary>
		/// Parse reading list status data into its component parts.
		/// </summary>
		/// <param name="data">The old UTF-8 string-encoded data.</param>
		/// <param name="title">The title string.</param>
		/// <param name="author">The author string.</param>
		/// <param name="path">The library path string.</param>
		/// <param name="status">The status code.</param>
		/// <exception cref="FormatException">Thrown if the data is malformed and cannot be parsed.</exception>
		public static void ParseReadingListStatusData(string data, out string title, out string author, out string path, out ReadingListCompletionStatus status)
		{
			var match = s_reStatusValue.Match(data);
			if (match.Success)
			{
				title = match.Groups["title"].Value;
				author = match.Groups["author"].Value;
				path = match.Groups["link"].Value;
				status = (ReadingListCompletionStatus)int.Parse(match.Groups["status"].Value);
			}
			else
			{
				throw new FormatException("Reading List Status data \"" + data + "\" is in the incorrect format. " +
					"Expected format: (title)!(author)!(link path)!(status code)");
			}
		}

		/// <summary>
		/// Retrieve title and hex code from a reading list item sync id.
		/// </summary>
		/// <param name="syncId">The sync id in the new format.</param>
		/// <param name="title">The parsed title.</param>
		/// <param name="hexCode">The parsed hex code.</param>
		public static void GetReadingListItemInfoFromItemSyncId(string syncId, out string title, out string hexCode)
		{
			// An id shorter than 34 characters makes Substring throw ArgumentOutOfRangeException
			// here or below.
			var idRemovePrefix = syncId.Substring(c_prefixLength);
			// The length is taken from the full syncId, so the title is everything after the
			// 26-character prefix and before the 8-character suffix; for a 40-character id, it is
			// the 6 characters starting at index 26, which are then URL-decoded.
			title = UrlEncoding.Decode(idRemovePrefix.Substring(0, syncId.Length - (c_prefixLength + c_suffixLength)));
			hexCode = idRemovePrefix.Substring(idRemovePrefix.Length - c_suffixLength);
		}
	}
}

// Stands in for Libronix.Utility.DateTimeOffsetUtility (outside utility library): ISO 8601 text for DateTimeOffset.
using System;
using System.Globalization;

namespace Libronix.Utility
{
	public static class DateTimeOffsetUtility
	{
		/// <summary>
		/// Formats as ISO 8601 with the offset ("Z" for UTC), and fractional seconds only when present.
		/// </summary>
		public static string ToIso8601(this DateTimeOffset value)
		{
			string text = value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFF", CultureInfo.InvariantCulture);
			return text + (value.Offset == TimeSpan.Zero ? "Z" : value.ToString("zzz", CultureInfo.InvariantCulture));
		}

		public static DateTimeOffset ParseIso8601(string value) => TryParseIso8601(value) ?? throw new FormatException("Not an ISO 8601 date: " + value);

		public static DateTimeOffset? TryParseIso8601(string value)
		{
			if (value != null && DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AllowWhiteSpaces, out var result) && value.Contains('-'))
				return result;
			return null;
		}
	}
}

// Stands in for Libronix.Utility.DateTimeUtility (outside utility library): ISO 8601 text for UTC DateTime.
using System;
using System.Globalization;

namespace Libronix.Utility
{
	public static class DateTimeUtility
	{
		/// <summary>
		/// Formats a date and time as UTC ISO 8601 ("2020-01-02T03:04:05Z").
		/// </summary>
		public static string ToIso8601(this DateTime value) => value.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFF'Z'", CultureInfo.InvariantCulture);

		/// <summary>
		/// Parses ISO 8601 text as a UTC date and time; null when it is not one.
		/// </summary>
		public static DateTime? TryParseIso8601(string value) => TryParseIso8601(value, out var result) ? result : default(DateTime?);

		public static bool TryParseIso8601(string value, out DateTime result)
		{
			if (value != null && value.Contains('-') && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result))
				return true;
			result = default;
			return false;
		}
	}
}

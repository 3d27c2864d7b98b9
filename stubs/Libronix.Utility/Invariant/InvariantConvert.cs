// Stands in for Libronix.Utility.Invariant.InvariantConvert (outside utility library): culture-invariant parsing and formatting.
using System.Globalization;

namespace Libronix.Utility.Invariant
{
	public static class InvariantConvert
	{
		public static int ParseInt32(string value) => int.Parse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);

		public static int? TryParseInt32(string value) => int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var result) ? result : default(int?);

		public static double ParseDouble(string value) => double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);

		/// <summary>
		/// Parses "true" or "false", ignoring case.
		/// </summary>
		public static bool ParseBoolean(string value) => bool.Parse(value);

		public static string ToInvariantString(int value) => value.ToString(CultureInfo.InvariantCulture);

		public static string ToInvariantString(long value) => value.ToString(CultureInfo.InvariantCulture);

		public static string ToInvariantString(double value) => value.ToString("R", CultureInfo.InvariantCulture);

		public static string ToInvariantString(bool value) => value ? "true" : "false";
	}
}

// Stands in for Libronix.Utility.StringUtility (outside utility library): string helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Libronix.Utility
{
	public static class StringUtility
	{
		public static string FormatInvariant(this string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

		public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

		public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

		public static string NullIfEmpty(this string value) => string.IsNullOrEmpty(value) ? null : value;

		public static bool StartsWithOrdinal(this string value, string prefix) => value.StartsWith(prefix, StringComparison.Ordinal);

		public static string Join(this IEnumerable<string> values, string separator) => string.Join(separator, values);

		public static string Join(string separator, IEnumerable<string> values) => string.Join(separator, values);

		/// <summary>
		/// Folds case for case-insensitive comparison (Unicode normalization form C, then invariant lower case).
		/// </summary>
		public static string FoldCase(this string value) => value?.Normalize().ToLowerInvariant();

		public static string[] SplitOnWhitespace(this string value) => value.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);

		/// <summary>
		/// Returns at most the first <paramref name="length"/> characters.
		/// </summary>
		public static string Truncate(this string value, int length) => value == null || value.Length <= length ? value : value.Substring(0, length);

	}
}

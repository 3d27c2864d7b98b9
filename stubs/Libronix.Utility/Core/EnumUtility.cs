// Stands in for Libronix.Utility.EnumUtility (outside utility library): parsing enum names.
using System;

namespace Libronix.Utility
{
	public static class EnumUtility
	{
		public static T Parse<T>(string value) where T : struct, Enum => Parse<T>(value, CaseSensitivity.CaseSensitive);

		public static T Parse<T>(string value, CaseSensitivity caseSensitivity) where T : struct, Enum =>
			TryParse<T>(value, caseSensitivity) ?? throw new FormatException("Not a " + typeof(T).Name + ": " + value);

		public static T? TryParse<T>(string value) where T : struct, Enum => TryParse<T>(value, CaseSensitivity.CaseSensitive);

		/// <summary>
		/// Parses a defined name (not a number); null when there is none.
		/// </summary>
		public static T? TryParse<T>(string value, CaseSensitivity caseSensitivity) where T : struct, Enum
		{
			if (string.IsNullOrEmpty(value) || char.IsDigit(value[0]) || value[0] == '-')
				return null;
			return Enum.TryParse<T>(value, caseSensitivity == CaseSensitivity.CaseInsensitive, out var result) && Enum.IsDefined(result) ? result : default(T?);
		}
	}
}

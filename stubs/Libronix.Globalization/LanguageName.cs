// Stands in for Libronix.Globalization (outside library): a language name such as "en-US".
using System;
using System.Text.RegularExpressions;

namespace Libronix.Globalization
{
	/// <summary>
	/// A language tag ("en", "en-US", "zh-Hant-TW"): a 2- or 3-letter language and optional subtags.
	/// </summary>
	public sealed class LanguageName : IEquatable<LanguageName>
	{
		public LanguageName(string name)
		{
			if (name is null || !s_languageTag.IsMatch(name))
				throw new ArgumentException("Not a language name: " + name, nameof(name));
			FullName = name;
		}

		/// <summary>
		/// The language name as given, for example "en-US".
		/// </summary>
		public string FullName { get; }

		/// <summary>
		/// The language name, or null when it is not one.
		/// </summary>
		public static LanguageName TryCreate(string name)
		{
			return name is not null && s_languageTag.IsMatch(name) ? new LanguageName(name) : null;
		}

		public bool Equals(LanguageName other) => other is not null && string.Equals(FullName, other.FullName, StringComparison.OrdinalIgnoreCase);

		public override bool Equals(object obj) => Equals(obj as LanguageName);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(FullName);

		public override string ToString() => FullName;

		private static readonly Regex s_languageTag = new Regex(@"^[A-Za-z]{2,3}(?:-[A-Za-z0-9]{1,8})*$", RegexOptions.CultureInvariant);
	}
}

// Stands in for Libronix.Globalization.Culture (outside globalization library): the culture of a language.
using System;
using System.Globalization;
using Libronix.Utility;

namespace Libronix.Globalization
{
	/// <summary>
	/// The culture of one language; cultures of equal language names are equal.
	/// </summary>
	public sealed class Culture : IEquatable<Culture>
	{
		public static Culture Create(LanguageName languageName) => new Culture(languageName);

		/// <summary>
		/// The culture of the current UI language ("en-US" when the process has none).
		/// </summary>
		public static Culture Current => Create(LanguageName.TryCreate(CultureInfo.CurrentUICulture.Name) ?? new LanguageName(c_defaultLanguage));

		public LanguageName LanguageName { get; }

		public bool Equals(Culture other) => other != null && LanguageName == other.LanguageName;

		public override bool Equals(object obj) => Equals(obj as Culture);

		public override int GetHashCode() => LanguageName.GetHashCode();

		public override string ToString() => LanguageName.FullName;

		Culture(LanguageName languageName)
		{
			LanguageName = languageName;
		}

		const string c_defaultLanguage = "en-US";
	}
}

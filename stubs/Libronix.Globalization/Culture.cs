// Stands in for Libronix.Globalization (outside library): a culture named by its language.
using System.Globalization;

namespace Libronix.Globalization
{
	/// <summary>
	/// A culture for formatting, identified by its language name.
	/// </summary>
	public sealed class Culture
	{
		private Culture(LanguageName languageName)
		{
			LanguageName = languageName;
		}

		/// <summary>
		/// The culture of the current thread.
		/// </summary>
		public static Culture Current => Create(LanguageName.TryCreate(CultureInfo.CurrentCulture.Name) ?? new LanguageName("en-US"));

		public static Culture Create(LanguageName languageName) => new Culture(languageName);

		public LanguageName LanguageName { get; }

		public override string ToString() => LanguageName.ToString();
	}
}

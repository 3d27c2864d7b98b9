/*
 * Turns a language name into culture-aware text rules: case-insensitive title comparison and
 * localized strings, such as the default notebook title and the numbered unique-title pattern, all
 * resolved through one culture chosen in the constructor.
 */
using System;
using System.Globalization;
using Torbevex.NotesApi.Core.LocalizedResources;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Language-dependent rules: title comparison, unique titles and labels.
	/// </summary>
	public sealed class NotesApiLocale
	{
		public NotesApiLocale(string language)
		{
			// A null or empty language picks the language of the resource set.
			Language = string.IsNullOrEmpty(language) ? Resources.ResourceSetLanguage : language;
			m_culture = GetCulture(Language);
			StringComparer = StringComparer.Create(m_culture, CompareOptions.IgnoreCase);
		}

		public string Language { get; }

		public StringComparer StringComparer { get; }

		public string DefaultNotebookTitle => GetString(nameof(Resources.DefaultNotebookTitle));

		/// <summary>
		/// The title with a number added, e.g. "Notes (2)".
		/// </summary>
		public string AttemptUniqueTitle(string title, int number) =>
			string.Format(m_culture, GetString(nameof(Resources.UniqueTitlePattern)), title, number);

		public string GetString(string name) => Resources.ResourceManager.GetString(name, m_culture);

		private static CultureInfo GetCulture(string language)
		{
			try
			{
				return CultureInfo.GetCultureInfo(language);
			}
			catch (CultureNotFoundException)
			{
				// An unrecognized language name falls back to the invariant culture, while
				// Language still keeps the name as given.
				return CultureInfo.InvariantCulture;
			}
		}

		private readonly CultureInfo m_culture;
	}
}

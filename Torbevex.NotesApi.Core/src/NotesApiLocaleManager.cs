using System.Collections.Concurrent;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Hands out one locale per language; a missing language gets the user's default language.
	/// </summary>
	public sealed class NotesApiLocaleManager
	{
		public NotesApiLocaleManager(string defaultLanguage = null)
		{
			m_defaultLanguage = string.IsNullOrEmpty(defaultLanguage) ? null : defaultLanguage;
		}

		public NotesApiLocale GetLocale(string language) =>
			m_locales.GetOrAdd(string.IsNullOrEmpty(language) ? m_defaultLanguage ?? "" : language, x => new NotesApiLocale(x));

		private readonly string m_defaultLanguage;
		private readonly ConcurrentDictionary<string, NotesApiLocale> m_locales = new ConcurrentDictionary<string, NotesApiLocale>();
	}
}

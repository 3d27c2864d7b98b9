/*
 * Opens bookmark preferences from a user preference source, one per index, in the "Bookmark"
 * group.
 */
using System.Globalization;
using Libronix.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.BookmarkPreferences
{
	public sealed class BookmarkPreferences
	{
		private readonly PreferencesSource m_userPreferences;

		public BookmarkPreferences(PreferencesSource userPreferences)
		{
			m_userPreferences = userPreferences;
		}

		/// <summary>
		/// The index becomes the key in invariant culture, so index 3 opens key "3" under any
		/// current culture.
		/// </summary>
		public Preference<BookmarkPreference> GetBookMarkPreference(int index)
		{
			return
				m_userPreferences
					.SelectPreferences("Bookmark")
					.OpenPreference<BookmarkPreference>(index.ToString(CultureInfo.InvariantCulture));
		}
	}
}

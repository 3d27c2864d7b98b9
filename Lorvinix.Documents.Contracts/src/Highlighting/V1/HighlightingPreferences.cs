using System.Collections.Generic;
using System.Collections.ObjectModel;
using Libronix.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Highlighting.V1
{
	/// <summary>
	/// Provides access to the user preferences related to highlighting.
	/// </summary>
	public sealed class HighlightingPreferences
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HighlightingPreferences"/> class.
		/// </summary>
		/// <param name="userPreferences">The user preferences.</param>
		public HighlightingPreferences(PreferencesSource userPreferences)
		{
			// This instance owns no other state, so every preference below is opened from this
			// source under the "Highlighting" section.
			m_userPreferences = userPreferences;
		}

		/// <summary>
		/// Gets a preference containing the destination where a palette will be deployed.
		/// </summary>
		/// <param name="paletteTitle">The palette title.</param>
		/// <returns>A preference containing the destination where a palette will be deployed.</returns>
		/// <remarks>This is only used by the desktop application.</remarks>
		public Preference<string> GetPaletteDestination(string paletteTitle)
		{
			// There is one preference per palette title, keyed by that title, so renaming a
			// palette leaves its stored destination under the old key.
			return m_userPreferences.SelectPreferences("Highlighting", "PaletteDestination").OpenPreference<string>(paletteTitle);
		}

		/// <summary>
		/// Gets a preference containing the notebook associated with a palette
		/// </summary>
		/// <param name="paletteTitle">The palette title.</param>
		/// <returns>A preference containing the notebook associated with a palette.</returns>
		/// <remarks>This is only used by the desktop application.</remarks>
		public Preference<string> GetPaletteNotebook(string paletteTitle)
		{
			// This is keyed by palette title in the same way as the destination, but stored in a
			// separate "PaletteNotebook" subsection.
			return m_userPreferences.SelectPreferences("Highlighting", "PaletteNotebook").OpenPreference<string>(paletteTitle);
		}

		/// <summary>
		/// Gets a preference containing a dictionary that maps shortcut keys to style IDs.
		/// </summary>
		/// <returns>A preference containing a dictionary that maps shortcut keys to style IDs.</returns>
		/// <remarks>This is only used by the desktop application.</remarks>
		public Preference<ReadOnlyDictionary<string, string>> GetKeyToStyleIdDictionaryPreference()
		{
			// The dictionary is stored as one preference value, so a change to any shortcut
			// replaces the whole map.
			return m_userPreferences.SelectPreferences("Highlighting").OpenPreference<ReadOnlyDictionary<string, string>>("ShortcutKeys");
		}

		/// <summary>
		/// Gets a preference containing the recently used styles, in order from most recently used to least recently used.
		/// </summary>
		/// <returns>A preference containing the recently used styles.</returns>
		/// <remarks>This is only used by the desktop application.</remarks>
		public Preference<IReadOnlyList<string>> GetRecentlyUsedStyles()
		{
			// Callers must keep the most-recent-first order that the summary describes, because
			// this preference does not enforce it.
			return m_userPreferences.SelectPreferences("Highlighting").OpenPreference<IReadOnlyList<string>>("RecentlyUsedStyles");
		}

		private readonly PreferencesSource m_userPreferences;
	}
}

/*
 * Opens a panel's preferences under a source selected by "Panel" and the panel kind name; each
 * property opens a fresh Preference on every read.
 */
using Libronix.Utility;
using Libronix.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Panels
{
	public class PanelPreferences
	{
		readonly PreferencesSource m_userPreferences;
		readonly string m_panelKindName;

		public PanelPreferences(PreferencesSource userPreferences, string panelKindName)
		{
			m_userPreferences = userPreferences;
			m_panelKindName = panelKindName;
		}

		public Preference<string> FloatingWindowPlacement
		{
			get { return GetPreferencesSource().OpenPreference<string>("FloatingWindowPlacement"); }
		}

		public Preference<ParametersDictionary> Settings
		{
			get { return GetPreferencesSource().OpenPreference<ParametersDictionary>("Settings"); }
		}

		/// <summary>
		/// Both properties read through this virtual method, so an override that adds selection
		/// levels moves them as well.
		/// </summary>
		protected virtual PreferencesSource GetPreferencesSource()
		{
			return m_userPreferences.SelectPreferences("Panel", m_panelKindName);
		}
	}
}

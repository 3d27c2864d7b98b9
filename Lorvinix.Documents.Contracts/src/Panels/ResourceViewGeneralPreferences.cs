/*
 * Opens print-column and citation-format preferences within a source chosen by its caller; the
 * internal constructor keeps creation inside this assembly.
 */
using Libronix.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Panels
{
	public sealed class ResourceViewGeneralPreferences
	{
		readonly PreferencesSource m_preferencesSource;

		internal ResourceViewGeneralPreferences(PreferencesSource preferencesSource)
		{
			m_preferencesSource = preferencesSource;
		}

		public Preference<string> PrintColumnMode
		{
			get { return m_preferencesSource.OpenPreference<string>("PrintColumnMode"); }
		}

		public Preference<string> LastCitationFormatName
		{
			// The stored key is "LastCitationFormat", not the property name.
			get { return m_preferencesSource.OpenPreference<string>("LastCitationFormat"); }
		}
	}
}

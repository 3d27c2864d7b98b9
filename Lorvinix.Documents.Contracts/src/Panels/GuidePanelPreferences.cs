/*
 * Guide panel preferences, stored under the "Guides" panel kind and then under the template name
 * when one is given.
 */
using System;
using Libronix.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Panels
{
	public sealed class GuidePanelPreferences : PanelPreferences
	{
		readonly string m_templateName;

		public GuidePanelPreferences(PreferencesSource userPreferences, string templateName)
			: base(userPreferences, "Guides")
		{
			m_templateName = templateName;
		}

		public Preference<Boolean?> IsCollapsed(string sectionSettingsName)
		{
			return GetPreferencesSource().SelectPreferences("IsCollapsed").OpenPreference<Boolean?>(sectionSettingsName);
		}

		/// <summary>
		/// Because the inherited FloatingWindowPlacement and Settings also go through this method,
		/// they too are kept per template; a null or empty template name adds no level.
		/// </summary>
		protected override PreferencesSource GetPreferencesSource()
		{
			PreferencesSource preferencesSource = base.GetPreferencesSource();
			if (!string.IsNullOrEmpty(m_templateName))
			{
				preferencesSource = preferencesSource.SelectPreferences(m_templateName);
			}
			return preferencesSource;
		}
	}
}

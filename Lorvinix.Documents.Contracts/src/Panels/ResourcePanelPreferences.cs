/*
 * Resource panel preferences, scoped under the "Resource" kind and then under the resource id when
 * one is given.
 */
using Libronix.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Panels
{
	public sealed class ResourcePanelPreferences : PanelPreferences
	{
		readonly string m_resourceId;

		public ResourcePanelPreferences(PreferencesSource userPreferences, string resourceId)
			: base(userPreferences, "Resource")
		{
			m_resourceId = resourceId;
		}

		public ResourceViewGeneralPreferences GeneralPreferences
		{
			// Calls the base method directly, skipping the resource-id level, so general
			// preferences are shared by every resource panel while Settings and placement stay per
			// resource.
			get { return new ResourceViewGeneralPreferences(base.GetPreferencesSource().SelectPreferences("General")); }
		}

		protected override PreferencesSource GetPreferencesSource()
		{
			PreferencesSource preferencesSource = base.GetPreferencesSource();
			if (!string.IsNullOrEmpty(m_resourceId))
			{
				preferencesSource = preferencesSource.SelectPreferences(m_resourceId);
			}
			return preferencesSource;
		}
	}
}

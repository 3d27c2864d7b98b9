/*
 * Gives typed access to the preferences for one named visual filter, scoped under the
 * "UserVisualFilters" section of a supplied PreferencesSource. Every access reselects that section
 * and opens a preference keyed by the filter name. Per-resource collapse flags live under the path
 * made of the name, "IsCollapsed" and the resourceId.
 */
#region Usings

using System;
using Libronix.Utility.Preferences;

#endregion

namespace Lorvinix.Documents.Contracts.UserVisualFilterPreferences
{
    public class UserVisualFilterPreferences
    {
        #region Constructors
        
        public UserVisualFilterPreferences(PreferencesSource preferencesSource, string userVisualFilterName)
        {
            if (userVisualFilterName == null)
                throw new ArgumentNullException("userVisualFilterName");

            if (preferencesSource == null)
                throw new ArgumentNullException("preferencesSource");

            m_userVisualFilterName = userVisualFilterName;
            m_preferencesSource = preferencesSource;
        }
        
        #endregion

        #region Properties
        
        public Preference<UserVisualFilterPreference> UserVisualFilterPreference
        {
            get { return UserVisualFilterPreferencesSource.OpenPreference<UserVisualFilterPreference>(m_userVisualFilterName); }
        }

        public Preference<bool?> IsCollapsedForResource(string resourceId)
        {
            // Each resource id gets its own key, so collapse state is tracked separately for each
            // resource within the same filter.
            return UserVisualFilterPreferencesSource.OpenPreference<bool?>(new[] { m_userVisualFilterName, "IsCollapsed", resourceId });
        }
        
        #endregion

        #region Protected members

        protected PreferencesSource UserVisualFilterPreferencesSource
        {
            // The section is reselected on every get rather than cached; only the source passed to
            // the constructor is stored.
            get { return m_preferencesSource.SelectPreferences("UserVisualFilters"); }
        }
        
        #endregion

        #region Private members

        private readonly PreferencesSource m_preferencesSource;
        private readonly string m_userVisualFilterName;
        
        #endregion
    }
}

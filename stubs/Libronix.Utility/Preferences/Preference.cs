// Stands in for Libronix.Utility.Preferences.Preference<T> (outside utility library): one value in a preferences manager.
namespace Libronix.Utility.Preferences
{
	public sealed class Preference<T>
	{
		internal Preference(IPreferencesManager preferencesManager, string key)
		{
			m_preferencesManager = preferencesManager;
			Key = key;
		}

		public string Key { get; }

		/// <summary>
		/// The stored value, or default(T) when there is none.
		/// </summary>
		public T GetValue() => m_preferencesManager.GetPreferenceValue<T>(Key);

		public void SetValue(T value) => m_preferencesManager.SetPreferenceValue(Key, value);

		public void DeleteValue() => m_preferencesManager.DeletePreferenceValue(Key);

		readonly IPreferencesManager m_preferencesManager;
	}
}

// Stands in for Libronix.Utility.Preferences.IPreferencesManager (outside utility library): a store of JSON-able values by key.
using System;

namespace Libronix.Utility.Preferences
{
	public interface IPreferencesManager : IDisposable
	{
		/// <summary>
		/// The stored value, or default(T) when there is none.
		/// </summary>
		T GetPreferenceValue<T>(string key);

		void SetPreferenceValue<T>(string key, T value);

		void DeletePreferenceValue(string key);

		/// <summary>
		/// Writes all pending changes to storage.
		/// </summary>
		void Flush();
	}
}

// Stands in for Libronix.Utility.Preferences.PreferencesSource (outside utility library): a key path into a preferences manager.
using System;
using System.Linq;

namespace Libronix.Utility.Preferences
{
	/// <summary>
	/// A place in a preferences manager's key space. Keys are the path parts joined by '/', each part with
	/// '\' and '/' escaped by '\'.
	/// </summary>
	public sealed class PreferencesSource
	{
		public PreferencesSource(IPreferencesManager preferencesManager)
			: this(preferencesManager, null)
		{
		}

		PreferencesSource(IPreferencesManager preferencesManager, string prefix)
		{
			m_preferencesManager = preferencesManager ?? throw new ArgumentNullException(nameof(preferencesManager));
			m_prefix = prefix;
		}

		public IPreferencesManager PreferencesManager => m_preferencesManager;

		/// <summary>
		/// The source for the preferences under the given path.
		/// </summary>
		public PreferencesSource SelectPreferences(params string[] path) => new PreferencesSource(m_preferencesManager, CreateKey(path));

		/// <summary>
		/// The preference at the given path.
		/// </summary>
		public Preference<T> OpenPreference<T>(params string[] path) => new Preference<T>(m_preferencesManager, CreateKey(path));

		string CreateKey(string[] path)
		{
			if (path == null || path.Length == 0)
				throw new ArgumentException("The path must have at least one part.", nameof(path));
			string key = string.Join("/", path.Select(EscapePart));
			return m_prefix == null ? key : m_prefix + "/" + key;
		}

		static string EscapePart(string part)
		{
			if (part == null)
				throw new ArgumentNullException(nameof(part));
			return part.Replace(@"\", @"\\").Replace("/", @"\/");
		}

		readonly IPreferencesManager m_preferencesManager;
		readonly string m_prefix;
	}
}

using Libronix.Utility.Data;
using Libronix.Utility.Preferences;


namespace Lorvinix.Preferences.Manager
{


	/// <summary>
	/// Manages the user's preferences.
	/// </summary>

	public sealed class PreferencesManager : PreferencesManagerCore
	{
		/// <summary>
		/// Initializes a new instance of the <c>PreferencesManager</c> class.
		/// </summary>
		/// <param name="preferencesManagerFolder">The folder.</param>
		public PreferencesManager(string preferencesManagerFolder) : base(preferencesManagerFolder) { }


		/// <summary>
		/// Initializes a new instance of the <c>PreferencesManager</c> class.
		/// </summary>
		/// <param name="connectorProviderFactory">The connector provider factory used to create the database.</param>
		public PreferencesManager(IConnectorProviderFactory connectorProviderFactory) : base(connectorProviderFactory) { }


		/// <summary>
		/// Gets the preferences known by the preferences manager.
		/// </summary>
		public new PreferencesSource Preferences { get { return RootPreferences; } }


	}


}

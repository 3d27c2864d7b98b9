using System;
using System.Collections.Generic;
using System.IO;
using Libronix.Utility.Data;
using Libronix.Utility.Preferences;
using Libronix.Utility.SQLite;

namespace Lorvinix.Preferences.Manager
{
	/// <summary>
	/// The constructors of the preferences manager: they open (creating or upgrading) the database
	/// file PreferencesManager.db and start the writer thread that commits preference changes.
	/// </summary>
	public abstract partial class PreferencesManagerCore
	{
		/// <summary>
		/// Creates an instance in the given folder, which must exist.
		/// </summary>
		/// <param name="preferencesManagerFolder">The folder containing the preferences manager database.</param>
		/// <param name="databaseUpgradeHook">Called in each upgrade step with the version upgraded from.</param>
		protected PreferencesManagerCore(string preferencesManagerFolder, Action<IConnector, int> databaseUpgradeHook)
			: this(OpenDatabase(preferencesManagerFolder, databaseUpgradeHook))
		{
		}

		/// <summary>
		/// Creates an instance whose database is made by the given factory.
		/// </summary>
		/// <param name="connectorProviderFactory">The connector provider factory used to create the database.</param>
		/// <param name="databaseUpgradeHook">Called in each upgrade step with the version upgraded from.</param>
		protected PreferencesManagerCore(IConnectorProviderFactory connectorProviderFactory, Action<IConnector, int> databaseUpgradeHook)
			: this(OpenDatabase(connectorProviderFactory, databaseUpgradeHook))
		{
		}

		private PreferencesManagerCore(IConnectorProvider database)
		{
			m_lock = new object();
			m_cache = new Dictionary<string, string>();
			m_database = database;
			m_thread = new DatabaseWriterThread<string>(database, CommitPreferences);
			m_rootPreferences = new PreferencesSource(this);
		}

		static IConnectorProvider OpenDatabase(string preferencesManagerFolder, Action<IConnector, int> databaseUpgradeHook)
		{
			if (preferencesManagerFolder == null)
				throw new ArgumentNullException(nameof(preferencesManagerFolder));
			var folder = new DirectoryInfo(preferencesManagerFolder);
			if (!folder.Exists)
				throw new InvalidOperationException("PreferencesManager folder does not exist: " + preferencesManagerFolder);

			Log.Info("Opening PreferencesManager in {0}.", folder.FullName);
			string databasePath = Path.Combine(folder.FullName, c_databaseFileName);
			return SQLiteUtility.CreateLocalFileDatabase(databasePath, conn => UpgradeDatabase(conn, databasePath, databaseUpgradeHook), CreateDatabase);
		}

		static IConnectorProvider OpenDatabase(IConnectorProviderFactory connectorProviderFactory, Action<IConnector, int> databaseUpgradeHook)
		{
			if (connectorProviderFactory == null)
				throw new ArgumentNullException(nameof(connectorProviderFactory));

			return connectorProviderFactory.GetProviderForPath(
				c_databaseFileName,
				SQLiteUtility.CreateDefaultConnection,
				conn => UpgradeDatabase(conn, Path.Combine(connectorProviderFactory.BasePath, c_databaseFileName), databaseUpgradeHook),
				CreateDatabase,
				SQLiteUtility.IsDatabaseCorrupt);
		}

		const string c_databaseFileName = "PreferencesManager.db";
	}
}

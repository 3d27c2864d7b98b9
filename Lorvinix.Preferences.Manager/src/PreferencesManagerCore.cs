using Libronix.Utility;
using Libronix.Utility.Data;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Libronix.Utility.Preferences;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;


namespace Lorvinix.Preferences.Manager
{
	using Lorvinix.Sync.Client;
	using Lorvinix.Sync.Client.Sqlite;

	/// <summary>
	/// Core logic for the application preferences manager.
	/// </summary>

	public abstract partial class PreferencesManagerCore : DisposableService, IPreferencesManager
	{

		static readonly Logger Log = LogManager.GetLogger("PreferencesManager");

		/// <summary>
		/// Creates an instance of the <c>PreferencesManagerCore</c> class.
		/// </summary>
		/// <param name="preferencesManagerFolder">The folder containing the preferences manager database.</param>
		protected PreferencesManagerCore(string preferencesManagerFolder) : this(preferencesManagerFolder, (conn, version) => { }) { }


		/// <summary>
		/// Creates an instance of the <c>PreferencesManagerCore</c> class.
		/// </summary>
		/// <param name="connectorProviderFactory">The connector provider factory used to create the database.</param>
		protected PreferencesManagerCore(IConnectorProviderFactory connectorProviderFactory) : this(connectorProviderFactory, (conn, version) => { }) { }


		/// <summary>
		/// Creates an object implementing the sync client repository interface this preference manager uses internally.
		/// </summary>
		/// <returns>The sync client repository.</returns>
		public ISyncClientRepository CreateSyncClientRepository()
		{
			return new OurSyncClientRepository(this);
		}

		sealed class OurSyncClientRepository : SqliteSyncClientRepository<PreferencesSyncItem>
		{
			private readonly PreferencesManagerCore m_preferencesManager;


			public OurSyncClientRepository(PreferencesManagerCore preferencesManager)
			{
				m_preferencesManager = preferencesManager;
				// Every commit that changed a row tells the sync repository that items were
				// modified.
				m_preferencesManager.PreferencesCommitted += OnPreferencesManagerPreferencesCommitted;
			}


			/// <summary>
			/// Creates a connector for the sync repository to use.
			/// </summary>
			/// <returns>The connector.</returns>
			protected override IConnector CreateConnector()
			{
				return m_preferencesManager.m_database.CreateConnector();
			}


			/// <summary>
			/// Gets the <c>SqliteSyncClientRepositoryItemSchema</c> object that specifies the database schema for sync items.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						TableName = "Preferences",
						IdColumnName = "SyncId",
						StateColumnName = "SyncState",
						RevisionNumberColumnName = "SyncRevision",
						IsDeletedColumnName = "IsDeleted",
					};
				}
			}


			/// <summary>
			/// Creates an item in the local sync repository.
			/// </summary>
			/// <param name="itemId">The ID of the item.</param>
			/// <param name="itemState">The state of the item.</param>
			/// <remarks>The repository is not required to complete the item creation process immediately. See <c>IsSyncInProgress</c> and <c>SyncStateChanged</c>.</remarks>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				int num = Connector.ExecuteNonQuery(c_strSqlInsertNewItem,
					"SyncId", itemId,
					"SyncState", (int) itemState,
					"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
				// SyncId has a unique index, so exactly one row is expected.
				if (num != 1)
					throw new InvalidOperationException("Unable to add item.");
			}


			/// <summary>
			/// Reads an item from the local sync repository.
			/// </summary>
			/// <param name="itemId">The ID of the item.</param>
			/// <returns>The item, or <c>null</c> if an item with the given ID was not found. It is the callers responsibility to dispose the item object.</returns>
			protected override PreferencesSyncItem ReadItem(string itemId)
			{
				using (IDataReader reader = Connector.ExecuteReader(c_strSqlGetItemContent, "SyncId", itemId))
				{
					if (reader.Read())
					{
						string syncId, prefs, modified;
						bool isDeleted;
						long? syncRevision;
						// The output order must match the column order of c_strSqlGetItemContent.
						reader.GetValues(out syncId, out prefs, out modified, out isDeleted, out syncRevision);
						return new PreferencesSyncItem
						{
							Id = syncId,
							Value = prefs.FromJson<JToken>(),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(modified),
							IsDeleted = isDeleted,
							RevisionNumber = syncRevision,
						};
					}
					else
					{
						return null;
					}
				}
			}


			/// <summary>
			/// Updates an item in the local sync repository.
			/// </summary>
			/// <param name="item">The item to update in the repository.</param>
			/// <param name="itemState">The updated state of the item.</param>
			/// <remarks>The repository is not required to complete the item update process immediately. See <c>IsSyncInProgress</c> and <c>SyncStateChanged</c>.</remarks>
			protected override void UpdateItem(PreferencesSyncItem item, SyncClientItemState itemState)
			{
				// The Modified column is written from this value, so it must be present.
				Verify.IsTrue(item.ModifiedDate.HasValue);
				int num = Connector.ExecuteNonQuery(c_strSqlSetItemContent,
					"SyncId", item.Id,
					"Prefs", item.Value.ToJson(),
					"Modified", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value),
					"IsDeleted", item.IsDeleted,
					"SyncRevision", item.RevisionNumber,
					"SyncState", (int) itemState);
				if (num != 1)
					throw new InvalidOperationException("Unable to set item content.");
			}


			/// <summary>
			/// Deletes an item in the sync repository.
			/// </summary>
			/// <param name="itemId">The ID of the item to delete.</param>
			protected override void DeleteItem(string itemId)
			{
				int num = Connector.ExecuteNonQuery(c_strSqlRemoveItem,
					"SyncId", itemId);
				// Zero rows means the ID was not in the table.
				if (num != 1)
					throw new InvalidOperationException("Unable to remove item.");
			}


			/// <summary>
			/// Called by the base class to start synchronizing the database changes.
			/// </summary>
			protected override void BeginSyncCore()
			{
				base.BeginSyncCore();

				// Pending cached writes are flushed to the database so this sync includes them.
				m_preferencesManager.Flush();
			}


			/// <summary>
			/// Reports any items that changed, but may no longer exist in the sync repository.
			/// </summary>
			/// <param name="changingItemIds">The item IDs of the items that changed.</param>
			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
			{
				// The IDs may refer to items that are already gone. KeysDownloaded reports the
				// ones that still exist after processing.
				EventHandlerUtility.Raise(m_preferencesManager.KeysDownloading, m_preferencesManager, changingItemIds);
			}


			/// <summary>
			/// Reports any items that changed and are known to still exist in the sync repository.
			/// </summary>
			/// <param name="changedItemIds">The item IDs of the items that changed.</param>
			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				EventHandlerUtility.Raise(m_preferencesManager.KeysDownloaded, m_preferencesManager, changedItemIds);
			}


			void OnPreferencesManagerPreferencesCommitted(object sender, EventArgs e)
			{
				RaiseItemModified();
			}
		}




		#region SQL

		/// <summary>
		/// Deleted rows are kept for sync, so reads must filter on IsDeleted.
		/// </summary>
		const string c_strSqlGetPreferences = @"select Prefs from Preferences where SyncId = @SyncId and IsDeleted = 0;";
		const string c_strSqlInsertOrReplacePreferences = @"insert or replace into Preferences (SyncId, Prefs, Modified, IsDeleted, SyncState, SyncRevision) values (@SyncId, @Prefs, @Modified, 0, @SyncStateModified, @SyncRevision);";
		/// <summary>
		/// Soft delete only. The IsDeleted = 0 filter makes a repeated delete affect zero rows, so
		/// it reports no change.
		/// </summary>
		const string c_strSqlDeletePreferences = @"update Preferences set IsDeleted = 1, Modified = @Modified, SyncState = @SyncState where SyncId = @SyncId and IsDeleted = 0;";

		const string c_strSqlGetVersion = @"select Version from Info;";
		const string c_strSqlInsertVersion = @"insert into Info (Version) values (@Version);";
		const string c_strSqlInsertClientId = @"insert into SyncInfo (ClientId) values (@ClientId);";
		const string c_strSqlGetItemContent = @"select SyncId, Prefs, Modified, IsDeleted, SyncRevision from Preferences where SyncId = @SyncId;";
		const string c_strSqlSetItemContent = @"update Preferences set Prefs = @Prefs, Modified = @Modified, IsDeleted = @IsDeleted, SyncRevision = @SyncRevision, SyncState = @SyncState where SyncId = @SyncId;";
		/// <summary>
		/// A new sync item starts as a deleted row holding the JSON text 'null'. UpdateItem later
		/// fills in the real content. Until then, reads through c_strSqlGetPreferences do not see
		/// it.
		/// </summary>
		const string c_strSqlInsertNewItem = @"insert into Preferences (SyncId, Prefs, SyncState, Modified, IsDeleted) values (@SyncId, 'null', @SyncState, @Modified, 1);";
		const string c_strSqlRemoveItem = @"delete from Preferences where SyncId = @SyncId;";

		const string c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
			);

			create table SyncInfo (
				ClientId text,
				ServerId text,
				LastKnownPermissionMilestone text,
				LastKnownItemMilestone text
			);

			create table Preferences (
				SyncId text not null,
				Prefs text not null,
				Modified text,
				IsDeleted bool not null,
				SyncState int not null,
				SyncRevision integer
				);

			create unique index Preferences_SyncId on Preferences(SyncId);
			create index Preferences_SyncState on Preferences(SyncState);
			";

		#endregion

		/// <summary>
		/// This must match the version written by CreateDatabase and the version set by the last
		/// upgrade step.
		/// </summary>
		const int c_currentSchemaVersion = 27;

		static readonly JsonInputSettings s_defaultSettings = new JsonInputSettings {IgnoresExtraProperties = true};
		readonly object m_lock;
		readonly Dictionary<string, string> m_cache;
		readonly PreferencesSource m_rootPreferences;
		IConnectorProvider m_database;
		DatabaseWriterThread<string> m_thread;

		/// <summary>
		/// Gets the preferences.
		/// </summary>
		protected PreferencesSource RootPreferences { get { return m_rootPreferences; } }


		/// <summary>
		/// Gets a value indicating whether or not the preferences manager contains the server ID issued by the server.
		/// </summary>
		public bool GetHasSyncServerId()
		{
			using (IConnector conn = m_database.CreateConnector())
			{
				// The existence of a SyncInfoVersion table decides which layout SyncInfo uses.
				long? isTableBasedVersion = conn.ExecuteScalar<long?>(@"select 1 from sqlite_master where type=@Type and name=@Name", "Type", "table", "Name", "SyncInfoVersion");
				if (isTableBasedVersion == 1)
				{
					// newer schemas store the server ID in a separate table row from other sync info
					return conn.ExecuteScalar<string>("select Value from SyncInfo where Key=@Key limit 1", "Key", "ServerId") != null;
				}
				else
				{
					// older schemas store both values in columns of the same row, so just checking for a null value works
					return conn.ExecuteScalar<string>("select ServerId from SyncInfo limit 1") != null;
				}
			}
		}


		/// <summary>
		/// Flush all unwritten preferences to disk.
		/// </summary>
		public void Flush()
		{
			m_thread.Flush();
		}


		T IPreferencesManager.GetPreferenceValue<T>(string key)
		{
			string itemId = SyncUtility.CreateLegalIdFromText(key);
			string prefsJson;
			bool isCached;
			lock (m_lock)
			{
				// A cached null means a delete is pending, so the database is not queried and
				// default(T) is returned.
				isCached = m_cache.TryGetValue(itemId, out prefsJson);
			}
			if (!isCached)
			{
				using (IConnector conn = m_database.CreateConnector())
				using (conn.OpenConnection())
				{
					prefsJson = conn.ExecuteScalar<string>(c_strSqlGetPreferences, "SyncId", itemId);
				}
			}
			// Missing, deleted or unreadable preferences all yield default(T).
			T value = default(T);
			if (prefsJson != null)
			{
				bool removePreferences = false;
				try
				{
					value = prefsJson.FromJson<T>(s_defaultSettings);
				}
				catch (JsonException ex)
				{
					// A reader error means the stored text is not valid JSON, so the row is marked
					// deleted and Faulted so sync can replace it. A serialization error only means
					// the JSON does not fit T. It is logged, the row is kept, and default(T) is
					// returned.
					if (ex is JsonSerializationException || ex is JsonReaderException)
					{
						ApplicationUtility.LogException(ex, "Unable to load preference '{0}' from: {1}.", key, prefsJson);
						Log.Error("Unable to load preference {0}: {1}", key, ex.Message);
						removePreferences = ex is JsonReaderException;
					}
					else
					{
						// Other JSON errors propagate to the caller.
						throw;
					}
				}
				if (removePreferences)
				{
					// either a file corruption in the database or a schema change that's incompatible with the old data.
					// either way, get rid of the preferences so we can get new ones from sync
					using (IConnector conn = m_database.CreateConnector())
					using (conn.OpenConnection())
					{
						conn.ExecuteNonQuery(c_strSqlDeletePreferences,
							"SyncId", itemId,
							"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
							"SyncState", (int) SyncClientItemState.Faulted);
					}
				}
			}
			return value;
		}


		void IPreferencesManager.SetPreferenceValue<T>(string key, T value)
		{
			string prefsJson = value.ToJson();
			CacheAndPostData(key, prefsJson);
		}


		void IPreferencesManager.DeletePreferenceValue(string key)
		{
			CacheAndPostData(key, null);
		}

		internal event EventHandler PreferencesCommitted;


		void CacheAndPostData(string key, string jsonValue)
		{
			string itemId = SyncUtility.CreateLegalIdFromText(key);
			bool firstTimeReferenced;
			lock (m_lock)
			{
				firstTimeReferenced = !m_cache.ContainsKey(itemId);
				// A null value marks a pending delete. Readers then see the key as absent until
				// the commit marks the row deleted.
				m_cache[itemId] = jsonValue; // update it in the cache
			}
			// Only the first write of a key posts it to the writer thread. Later writes only
			// replace the cached value, because the commit reads whatever is in the cache at that
			// moment. The entry stays cached until a commit has written its latest value.
			if (firstTimeReferenced) // need to write it out
			{
				// we only need one database writer thread to handle all of our keys
				m_thread.PostData(itemId);
			}
		}


		/// <summary>
		/// Runs for a batch of item IDs posted by CacheAndPostData. Each ID must still be in the
		/// cache when this runs, or the indexer throws. Only this method removes cache entries.
		/// </summary>
		void CommitPreferences(IConnector conn, string[] syncIds)
		{
			bool changed = false;
			using (conn.OpenConnection())
			{
				foreach (string itemId in syncIds)
				{
					bool unchanged = false;
					// Keeps rewriting the same key while other threads change its cached value
					// during the write. It stops only when the value just committed is still the
					// cached value. Removing the entry earlier would make readers fall back to the
					// database while a newer value is unsaved.
					while (!unchanged)
					{
						using (conn.BeginTransaction())
						{
							// get the current value from the cache
							string prefsJson;
							lock (m_lock)
							{
								prefsJson = m_cache[itemId];
							}
							if (prefsJson == null)
							{
								if (conn.ExecuteNonQuery(c_strSqlDeletePreferences,
									"SyncId", itemId,
									"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
									"SyncState", (int) SyncClientItemState.Modified) == 1)
								{
									changed = true;
								}
							}
							else
							{
								// get the old version of the value so we know whether we've really changed anything
								string oldPrefsJson = null;
								bool? oldIsDeleted = null;
								long? oldRevisionNumber = null;
								using (IDataReader reader = conn.ExecuteReader(c_strSqlGetItemContent,
									"SyncId", itemId))
								{
									if (reader.Read())
									{
										oldPrefsJson = reader.GetValue<string>(1);
										oldIsDeleted = reader.GetValue<bool>(3);
										oldRevisionNumber = reader.GetValue<long?>(4);
									}
								}
								// A row that is marked deleted is rewritten even when its text
								// matches. One example is the 'null' placeholder that CreateItem
								// inserts, so the row comes back to life with IsDeleted = 0.
								// Identical live values are skipped, so a no-op write does not
								// queue a sync.
								if (oldPrefsJson != prefsJson || oldIsDeleted == true)
								{
									// write it back to the database since we are new or the value changed
									Verify.IsTrue(1 == conn.ExecuteNonQuery(c_strSqlInsertOrReplacePreferences,
										"SyncId", itemId,
										"Prefs", prefsJson,
										"Modified", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
										"SyncStateModified", (int) SyncClientItemState.Modified,
										"SyncRevision", oldRevisionNumber));
									// queue another sync if the user didn't write a value that's the same as the database value (e.g. a no-op)
									changed = true;
								}
							}
							conn.CommitTransaction();
							lock (m_lock)
							{
								// stop tracking the value in the cache if the value wasn't modified while we were writing to disk
								if (prefsJson == m_cache[itemId])
								{
									m_cache.Remove(itemId);
									unchanged = true;
								}
							}
						}
					}
				}
			}
			// if we wrote a value to the database, let the sync client know we have new changes pending
			if (changed)
				EventHandlerUtility.Raise(PreferencesCommitted, this);
		}


		/// <summary>
		/// Handles disposal requests.
		/// </summary>
		/// <param name="disposing"><c>true</c> if recyclable members should be disposed of; otherwise, <c>false</c> when resources should just be detached.</param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_thread);
					DisposableUtility.Dispose(ref m_database);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}


		/// <summary>
		/// Raised whenever a client relevant key has been downloaded from the sync server.
		/// </summary>
		public event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> KeysDownloading;


		/// <summary>
		/// Raised after any items are downloaded from the sync server and fully complete processing.
		/// </summary>
		public event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> KeysDownloaded;


		private static void CreateDatabase(IConnector conn)
		{
			// The tables, version and client ID are created together, so a partly created database
			// is never committed.
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(c_strSqlCreateTables);
				conn.ExecuteNonQuery(c_strSqlInsertVersion, "Version", c_currentSchemaVersion);
				// Each new database gets its own client ID, a GUID in "N" form with 32 hex digits
				// and no dashes.
				conn.ExecuteNonQuery(c_strSqlInsertClientId, "ClientId", Guid.NewGuid().ToString("N"));
				conn.CommitTransaction();
			}
		}


		static bool UpgradeDatabase(IConnector conn, string databasePath, Action<IConnector, int> databaseUpgradeHook)
		{
			// Each upgrade step moves the schema up one version. A backup is named by version
			// number. For example, version 23 goes through steps 23, 24, 25 and 26 to reach 27.
			return LocalFileDatabaseUtility.UpgradeDatabase(conn, c_currentSchemaVersion, GetSchemaVersion, (c, n) => UpgradeDatabase(c, n, databaseUpgradeHook), n => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, n.ToString(CultureInfo.InvariantCulture)));
		}


		static int GetSchemaVersion(IConnector conn)
		{
			return (int) conn.ExecuteScalar<long>(c_strSqlGetVersion);
		}


		/// <summary>
		/// Each step bumps Info.Version and runs the hook in the same transaction. A failure
		/// therefore leaves the previous version intact, and the step can be retried.
		/// </summary>
		static bool UpgradeDatabase(IConnector conn, int schemaVersion, Action<IConnector, int> databaseUpgradeHook)
		{
			switch (schemaVersion)
			{
			case 21:
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						create unique index Preferences_SyncId on Preferences(SyncId);
						update Info set Version = 22;");
					// The hook receives the version being upgraded from, not the new one.
					databaseUpgradeHook(conn, schemaVersion);
					conn.CommitTransaction();
				}
				return true;
			case 22:
				using (conn.BeginTransaction())
				{
					// The table is rebuilt and every IsDeleted value is set to 0. The index is
					// dropped first so its name is free to be recreated on the new table.
					conn.ExecuteNonQuery(@"
						drop index Preferences_SyncId;

						alter table Preferences rename to Preferences_Old;

						create table Preferences (
							SyncId text not null,
							Prefs text not null,
							Modified text,
							IsDeleted bool not null,
							SyncState int not null,
							SyncRevision integer
							);

						insert into Preferences (SyncId, Prefs, Modified, IsDeleted, SyncState, SyncRevision)
						select SyncId, Prefs, Modified, 0, SyncState, SyncRevision
						from Preferences_Old;

						drop table Preferences_Old;

						create unique index Preferences_SyncId on Preferences(SyncId);

						update Info set Version = 23;");
					databaseUpgradeHook(conn, schemaVersion);
					conn.CommitTransaction();
				}
				return true;
			case 23:
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						update Info set Version = 24;");
					databaseUpgradeHook(conn, schemaVersion);
					conn.CommitTransaction();
				}
				return true;
			case 24:
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						update Info set Version = 25;");
					databaseUpgradeHook(conn, schemaVersion);
					conn.CommitTransaction();
				}
				return true;
			case 25:
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						update Info set Version = 26;");
					databaseUpgradeHook(conn, schemaVersion);
					conn.CommitTransaction();
				}
				return true;
			case 26:
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						create index Preferences_SyncState on Preferences(SyncState);

						update Info set Version = 27;");
					databaseUpgradeHook(conn, schemaVersion);
					conn.CommitTransaction();
				}
				return true;
			default:
				// the database is closer to us than the engine so we can't really proceed
				return false;
			}
		}
	}
}

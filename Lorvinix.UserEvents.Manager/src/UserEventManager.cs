/*
 * Keeps a local SQLite table of named user events and their revision GUIDs, and refreshes it from
 * a web service using an ETag so that unchanged data is not sent again. DoUpdate fetches the
 * events and writes new or changed revisions, together with the new ETag, in one transaction. It
 * then raises Updated with the names that changed. Updates run either on the caller's thread
 * through Update, or on a background thread created on first use that waits on m_lock until
 * UpdateNow, a property setter or a timeout wakes it. Dispose cancels any request in flight, tells
 * the thread to stop, waits for it and then disposes the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Libronix.Utility;
using Libronix.Utility.Data;
using Libronix.Utility.Logging;
using Libronix.Utility.Net;
using Libronix.Utility.SQLite;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Client;
using Lorvinix.UserEvents.Contracts.Json;

namespace Lorvinix.UserEvents.Manager
{
	public sealed class UserEventManager : DisposableService, IUserEventManager
	{
		public UserEventManager(string userEventManagerFolder, UserEventServiceClient userEventServiceClient)
		{
			if (userEventManagerFolder == null)
				throw new ArgumentNullException(nameof(userEventManagerFolder));

			m_lock = new object();
			m_cancellationSource = new CancellationTokenSource();
			m_userEventServiceClient = userEventServiceClient;
			m_backgroundUpdateTimeout = TimeSpan.FromMinutes(1);

			Log.Info("Opening UserEventManager in {0}.", userEventManagerFolder);
			var folder = new DirectoryInfo(userEventManagerFolder);
			if (!folder.Exists)
				throw new InvalidOperationException("UserEventManager folder does not exist: " + userEventManagerFolder);

			var databaseFilePath = Path.Combine(folder.FullName, "UserEventManager.db");
			m_database = SQLiteUtility.CreateLocalFileDatabase(
				databaseFilePath,
				conn => UpgradeDatabase(conn, databaseFilePath),
				CreateDatabase);

			// WebServiceInfo holds a single row whose ETag starts null, so the first download asks
			// for everything.
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
				m_eTag = conn.ExecuteScalar<string>("select ETag from WebServiceInfo");
		}

		public UserEventManager(IConnectorProviderFactory connectorProviderFactory, UserEventServiceClient userEventServiceClient)
		{
			if (connectorProviderFactory == null)
				throw new ArgumentNullException(nameof(connectorProviderFactory));

			m_lock = new object();
			m_cancellationSource = new CancellationTokenSource();
			m_userEventServiceClient = userEventServiceClient;
			m_backgroundUpdateTimeout = TimeSpan.FromMinutes(1);

			// The provider is given a relative name, so the path for the upgrade backup is rebuilt
			// from BasePath.
			m_database = connectorProviderFactory.GetProviderForPath(
				"UserEventManager.db",
				SQLiteUtility.CreateDefaultConnection,
				conn => UpgradeDatabase(conn, Path.Combine(connectorProviderFactory.BasePath, "UserEventManager.db")),
				CreateDatabase,
				SQLiteUtility.IsDatabaseCorrupt);

			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
				m_eTag = conn.ExecuteScalar<string>("select ETag from WebServiceInfo");
		}

		public bool IsBackgroundUpdateEnabled
		{
			get { lock (m_lock) return m_isBackgroundUpdateEnabled; }
			set
			{
				lock (m_lock)
				{
					// Setting this even to false starts the thread; with background updates
					// disabled, the thread then waits with no timeout until it is pulsed.
					CreateThreadIfNecessary();
					m_isBackgroundUpdateEnabled = value;
					// Pulsing wakes the thread so that it restarts its wait with the new setting;
					// Wait returns true, so no update runs unless one was requested.
					Monitor.Pulse(m_lock);
				}
			}
		}

		public TimeSpan BackgroundUpdateTimeout
		{
			get { lock (m_lock) return m_backgroundUpdateTimeout; }
			set
			{
				lock (m_lock)
				{
					m_backgroundUpdateTimeout = value;
					Monitor.Pulse(m_lock);
				}
			}
		}

		/// <summary>
		/// Read without the lock; DoUpdate may write it from either the caller's thread or the
		/// background thread.
		/// </summary>
		public bool? LastUpdateSucceeded
		{
			get { return m_lastUpdateSucceeded; }
		}

		/// <summary>
		/// Blocks until the request and any database write finish, and raises Updated on the
		/// caller's thread.
		/// </summary>
		public UserEventManagerUpdate Update()
		{
			return DoUpdate();
		}

		public void UpdateNow()
		{
			lock (m_lock)
			{
				CreateThreadIfNecessary();
				m_shouldUpdate = true;
				Monitor.Pulse(m_lock);
			}
		}

		/// <summary>
		/// Returns null when no row exists for the name.
		/// </summary>
		public Guid? GetEventRevision(string eventName)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
				return conn.ExecuteScalar<Guid?>("select Revision from Events where Name = @Name", "Name", eventName);
		}

		public event EventHandler<GenericEventArgs<UserEventManagerUpdate>> Updated;

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Cancelling first makes a blocked GetEventsAsync end with
					// OperationCanceledException, so Join does not wait for the whole request to
					// finish.
					m_cancellationSource.Cancel();
					if (m_thread != null)
					{
						lock (m_lock)
						{
							m_shouldShutDown = true;
							Monitor.Pulse(m_lock);
						}
						// The thread is joined before the database is disposed, so it cannot use a
						// disposed provider.
						m_thread.Join();
						m_thread = null;
					}
					DisposableUtility.Dispose(ref m_database);
					m_cancellationSource.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private void CreateThreadIfNecessary()
		{
			if (m_thread == null)
			{
				m_thread = new Thread(ThreadProc) { Name = "UserEventManager" };
				m_thread.Start();
			}
		}

		private void ThreadProc()
		{
			for (; ; )
			{
				bool shouldUpdate;

				lock (m_lock)
				{
					// The flag is checked both before and after waiting, because shutdown may be
					// requested while DoUpdate runs or during the wait itself.
					if (m_shouldShutDown)
						break;

					bool timedOut = false;

					if (!m_shouldUpdate)
						timedOut = !Monitor.Wait(m_lock, m_isBackgroundUpdateEnabled ? m_backgroundUpdateTimeout : TimeSpan.FromMilliseconds(-1));

					if (m_shouldShutDown)
						break;

					shouldUpdate = m_shouldUpdate || timedOut;
					// The request is cleared under the lock, so an UpdateNow that arrives during
					// DoUpdate sets it again and causes another pass.
					m_shouldUpdate = false;
				}

				// DoUpdate runs outside the lock, so setters and UpdateNow do not block during the
				// network call.
				if (shouldUpdate)
					DoUpdate();
			}
		}

		private UserEventManagerUpdate DoUpdate()
		{
			bool succeeded = false;
			var changedEvents = new List<string>();
			UserEventsDto dto = null;
			string eTag = null;
			WebServiceException webException = null;
			bool wasUnauthorized = false;
			bool wasCanceled = false;

			try
			{
				using (Log.TimedDebug("Getting user events."))
				{
					// Blocks this thread on the async call; sending the stored ETag lets the
					// server answer NotModified.
					var response = m_userEventServiceClient.GetEventsAsync(m_eTag, m_cancellationSource.Token).GetAwaiter().GetResult();
					if (!response.NotModified)
					{
						dto = response.OK;
						eTag = response.ETag;
					}

					// Success means either a body or NotModified; any other response, such as
					// Unauthorized, gives false without throwing.
					succeeded = response.OK != null || response.NotModified;
					wasUnauthorized = response.Unauthorized;
				}
			}
			catch (OperationCanceledException)
			{
				wasCanceled = true;
			}
			catch (WebServiceException x)
			{
				webException = x;
				Log.Warn("Error downloading user events: {0}", x.Message);
				x.LogException("Error downloading user events.");
			}

			// dto is set only when the response was modified and carried an OK body.
			if (dto != null)
			{
				using (var conn = m_database.CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							// Unknown names are inserted and names with a different revision are
							// updated; equal revisions are skipped, so ChangedEvents lists only
							// real differences. Names missing from the response stay in the table.
							foreach (var kvp in dto.Events.EmptyIfNull())
							{
								var name = kvp.Key;
								var dtoRevision = kvp.Value.Revision;

								var dbRevision = conn.ExecuteScalar<Guid?>("select Revision from Events where Name = @Name", "Name", name);
								if (dbRevision != null)
								{
									if (dbRevision.Value != dtoRevision)
									{
										conn.ExecuteNonQuery("update Events set Revision = @Revision where Name = @Name", "Name", name, "Revision", dtoRevision);
										changedEvents.Add(name);
									}
								}
								else
								{
									conn.ExecuteNonQuery("insert or replace into Events (Name, Revision) values (@Name, @Revision)", "Name", name, "Revision", dtoRevision);
									changedEvents.Add(name);
								}
							}

							// The ETag is written in the same transaction as the events, so both
							// commit together.
							conn.ExecuteNonQuery("update WebServiceInfo set ETag = @ETag", "ETag", eTag);
							m_eTag = eTag;

							conn.CommitTransaction();
						}
					}
				}
			}

			var result = new UserEventManagerUpdate
			{
				Succeeded = succeeded,
				WasUnauthorized = wasUnauthorized,
				WasCanceled = wasCanceled,
				WebException = webException,
				ChangedEvents = changedEvents.AsReadOnly(),
			};

			// Updated is raised after any commit, on whichever thread ran the update.
			m_lastUpdateSucceeded = succeeded;
			EventHandlerUtility.Raise(Updated, this, result);
			return result;
		}

		private static bool UpgradeDatabase(IConnector conn, string databasePath)
		{
			// Hands the shared upgrade helper the target version, the version reader, the
			// per-version upgrader and a callback that backs up the file labelled with the old
			// version in invariant culture.
			return LocalFileDatabaseUtility.UpgradeDatabase(conn, SchemaVersion, GetSchemaVersion, UpgradeDatabase, version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(CultureInfo.InvariantCulture)));
		}

		private static int GetSchemaVersion(IConnector conn)
		{
			// SQLite integers come back as long and are narrowed to int here.
			return (int) conn.ExecuteScalar<long>("select Version from Info");
		}

		private static void CreateDatabase(IConnector conn)
		{
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(@"
					create table Info (
						Version integer not null
					);

					create table Events (
						Name text not null primary key,
						Revision guid
					);

					create table WebServiceInfo (
						ETag text
					);
					");

				conn.ExecuteNonQuery("insert into Info (Version) values (@Version)", "Version", SchemaVersion);
				// Seeds the single WebServiceInfo row so that later update statements always have
				// a row to change.
				conn.ExecuteNonQuery("insert into WebServiceInfo (ETag) values (@ETag)", "ETag", null);
				conn.CommitTransaction();
			}
		}

		/// <summary>
		/// Version 1 is rebuilt by copying Events into a new table with Name as primary key, then
		/// Info is set straight to SchemaVersion. Any other version returns false.
		/// </summary>
		private static bool UpgradeDatabase(IConnector conn, int schemaVersion)
		{
			if (schemaVersion == 1)
			{
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						alter table Events rename to Events_Old;

						create table Events (
							Name text not null primary key,
							Revision guid
						);

						insert into Events (Name, Revision) select Name, Revision from Events_Old;

						drop table Events_Old;
						");

					conn.ExecuteNonQuery("update Info set Version = @Version", "Version", SchemaVersion);
					conn.CommitTransaction();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Raising this needs a matching branch in UpgradeDatabase for the previous version.
		/// </summary>
		const int SchemaVersion = 2;

		private static readonly Logger Log = LogManager.GetLogger("UserEventManager");
		/// <summary>
		/// Guards the thread flags, the timeout and m_thread, and serves as the Monitor that the
		/// thread waits on and the setters pulse.
		/// </summary>
		private readonly object m_lock;
		private readonly UserEventServiceClient m_userEventServiceClient;
		private readonly CancellationTokenSource m_cancellationSource;
		private IConnectorProvider m_database;
		private Thread m_thread;
		private bool m_isBackgroundUpdateEnabled;
		private TimeSpan m_backgroundUpdateTimeout;
		private bool m_shouldShutDown;
		private bool m_shouldUpdate;
		/// <summary>
		/// The ETag sent with the next request; it is replaced only after a modified response is
		/// stored.
		/// </summary>
		private string m_eTag;
		private bool? m_lastUpdateSucceeded;
	}
}

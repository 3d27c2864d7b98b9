// Stands in for Libronix.DigitalLibrary.NotesTool.NotesToolManager (outside digital library): joins the notes parts
// for one signed-in user. It opens the user's notes database "NotesTool.db" in the folder of the connector factory
// (created with Torbevex.NotesApi.ClientData's schema, or brought up to date with Torbevex.NotesApi.ClientData's upgrade steps), builds Torbevex.NotesApi.ClientData's repository and Torbevex.NotesApi.ClientCore's
// client notes API over it, makes the notes sync client (Torbevex.NotesApi.v1's HTTP client, Torbevex.NotesApi.ClientCore's sync adapter, Torbevex.FacilitySync.LorvinixSync's sync client)
// and runs anchor updates in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using Libronix.Utility.Logging;
using Lorvinix.Sync.Client;
using Microsoft.Data.Sqlite;
using Torbevex.Data;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1.Http;

namespace Libronix.DigitalLibrary.NotesTool
{
	public sealed class NotesToolManager : IDisposable
	{
		public NotesToolManager(NotesToolManagerSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));
			if (settings.ConnectorProviderFactory == null)
				throw new ArgumentException("ConnectorProviderFactory is required.", nameof(settings));

			Directory.CreateDirectory(settings.ConnectorProviderFactory.BasePath);
			m_connectionString = new SqliteConnectionStringBuilder
			{
				DataSource = Path.Combine(settings.ConnectorProviderFactory.BasePath, c_databaseFileName),
				Pooling = false,
			}.ToString();
			OpenDatabase(settings.NotesDigitalLibraryService);

			m_repository = new SqliteNotesClientRepository(new SqliteNotesClientRepositorySettings
			{
				OpenConnector = OpenConnector,
				UserId = settings.UserId,
				DigitalLibraryService = settings.NotesDigitalLibraryService,
			});
			ClientNotesApi = new ClientNotesApi(new ClientNotesApiSettings
			{
				Repository = m_repository,
				DigitalLibraryService = settings.NotesDigitalLibraryService,
				LocaleManager = new NotesApiLocaleManager(Globalization.Culture.Current.LanguageName.FullName),
			});
			ClientNotesApi.AnchorsUpdated += OnAnchorsUpdated;
			m_cancellationTokenSource = new CancellationTokenSource();
		}

		/// <summary>
		/// The user's notes, answered from the notes database.
		/// </summary>
		public ClientNotesApi ClientNotesApi { get; }

		/// <summary>
		/// Raised when anchor updates have rewritten the anchors of notes.
		/// </summary>
		public event EventHandler AnchorsUpdated;

		/// <summary>
		/// Makes the client that syncs the notes database with the notes service the settings point at.
		/// </summary>
		public ISyncClient CreateSyncClient(HttpClientServiceSettings settings, IUserEventManager userEventManager)
		{
			return FacilitySyncClient.Create(m_repository, new NotesApiSyncClient(new HttpClientNotesApi(settings)), userEventManager);
		}

		/// <summary>
		/// Starts, in the background, an anchor update: records the current version of each resource the notes
		/// anchor into, flags the notes anchored to an older version, and moves their anchors to the current one.
		/// </summary>
		public void UpdateAnchors()
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			Task.Run(async () =>
			{
				try
				{
					await ClientNotesApi.UpdateCurrentResourcesAsync(cancellationToken).ConfigureAwait(false);
					await ClientNotesApi.DetectAnchorsNeedingUpdateAsync(null, cancellationToken).ConfigureAwait(false);
					int count = await ClientNotesApi.UpdateAnchorsAsync(new UpdateAnchorsSettings(), cancellationToken).ConfigureAwait(false);
					Log.Info("Updated the anchors of {0} notes.", count);
				}
				catch (OperationCanceledException)
				{
				}
				catch (Exception ex)
				{
					Log.Error(ex, "Updating note anchors failed.");
				}
			}, cancellationToken);
		}

		/// <summary>
		/// Cancels the anchor updates under way.
		/// </summary>
		public void CancelBackgroundWork()
		{
			m_cancellationTokenSource.Cancel();
		}

		public void Dispose()
		{
			if (Interlocked.Exchange(ref m_isDisposed, 1) == 1)
				return;
			m_cancellationTokenSource.Cancel();
			ClientNotesApi.AnchorsUpdated -= OnAnchorsUpdated;
			m_repository.Dispose();
			m_cancellationTokenSource.Dispose();
		}

		private void OpenDatabase(INotesDigitalLibraryService digitalLibraryService)
		{
			using (var connector = OpenConnector())
			{
				bool exists = connector.Command("select count(*) from sqlite_master where type = 'table' and name = 'Info';").QueryFirst<long>() != 0;
				if (!exists)
				{
					SqliteNotesClientRepository.CreateDatabase(connector);
					return;
				}

				while (SqliteNotesClientRepository.UpgradeDatabase(connector, SqliteNotesClientRepository.GetCurrentDatabaseVersion(connector), digitalLibraryService))
				{
				}
			}
		}

		private DbConnector OpenConnector() => new DbConnector(new SqliteConnection(m_connectionString));

		private void OnAnchorsUpdated(object sender, EventArgs e) => AnchorsUpdated?.Invoke(this, e);

		private static Logger Log { get; } = LogManager.GetLogger(nameof(NotesToolManager));

		const string c_databaseFileName = "NotesTool.db";

		readonly string m_connectionString;
		readonly SqliteNotesClientRepository m_repository;
		readonly CancellationTokenSource m_cancellationTokenSource;
		int m_isDisposed;
	}
}

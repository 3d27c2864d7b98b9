/*
 * Builds the notes test environment. Each context creates a new SQLite notes database in its own
 * temporary folder, then lazily layers a repository, the client notes API and a JSON method caller
 * over it. Each layer is created on first use and reused afterwards, so every call within one test
 * sees the same state. TestDigitalLibraryService answers the library queries of those layers from
 * in-memory data and simple rules. CreateSyncClient connects the same repository to the servers'
 * notes endpoint over HTTP, so a test can sync this database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Facility.Core;
using Microsoft.Data.Sqlite;
using Backend.Tests.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Servers;
using Shared.Api;
using Shared.Api.Resources;
using Torbevex.Data;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;

namespace Backend.Tests.Notes
{
	/// <summary>
	/// A new notes database made by CreateDatabase, its repository, the client API over it and the NotesApiCaller in front.
	/// </summary>
	sealed class NotesTestContext : IDisposable
	{
		public NotesTestContext()
		{
			// m_folder is set by its field initializer before the constructor body runs, so its
			// path is available here.
			DatabasePath = Path.Combine(m_folder.Path, "Notes.db");
			// The connector used to create the schema is disposed when the constructor ends; later
			// work opens its own connectors.
			using var connector = OpenConnector();
			SqliteNotesClientRepository.CreateDatabase(connector);
		}

		public string DatabasePath { get; }

		public TestDigitalLibraryService DigitalLibrary { get; } = new TestDigitalLibraryService();

		/// <summary>
		/// With pooling off, disposing a connector closes its SQLite connection instead of keeping
		/// it open in a pool.
		/// </summary>
		public DbConnector OpenConnector() => new DbConnector(new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = DatabasePath, Pooling = false }.ToString()));

		/// <summary>
		/// Created on first access; OpenConnector is passed as a delegate so the repository can
		/// open a new connection whenever it needs one.
		/// </summary>
		public SqliteNotesClientRepository Repository => m_repository ??= new SqliteNotesClientRepository(new SqliteNotesClientRepositorySettings
		{
			OpenConnector = OpenConnector,
			UserId = UserId,
			DigitalLibraryService = DigitalLibrary,
		});

		/// <summary>
		/// Built on first access over the same repository and library; the "en" locale supplies
		/// labels such as the "Today" facet term.
		/// </summary>
		public ClientNotesApi Api => m_api ??= new ClientNotesApi(new ClientNotesApiSettings
		{
			Repository = Repository,
			DigitalLibraryService = DigitalLibrary,
			LocaleManager = new NotesApiLocaleManager("en"),
		});

		/// <summary>
		/// Sends one request through the NotesApiCaller as the host does (JSON in, JSON out).
		/// </summary>
		public async Task<ServiceResult<T>> CallAsync<T>(string method, object request)
		{
			// The caller is created once, and Lazy defers building Api until the first request is
			// executed.
			m_caller ??= new NotesApiCaller(new Lazy<INotesApi>(() => Api));
			var json = await m_caller.ExecuteMethodAsync(method, ServiceJsonUtility.ToJson(request));
			// The reply is deserialized into a ServiceResult, so service errors reach the tests as
			// failed results.
			return ServiceJsonUtility.FromJson<ServiceResult<T>>(json);
		}

		public async Task<NotebookDto> CreateNotebookAsync(string title)
		{
			// Creates one notebook and returns it as the service stored it, with its assigned id
			// and final title.
			var result = await CallAsync<CreateNotebooksResponseDto>("createNotebooks", new CreateNotebooksRequestDto { Notebooks = new[] { new NotebookDto { Title = title } } });
			return result.Value.Results.Single().Value;
		}

		public async Task<NoteDto> CreateNoteAsync(NoteDto note)
		{
			var result = await CallAsync<CreateNotesResponseDto>("createNotes", new CreateNotesRequestDto { Notes = new[] { note } });
			return result.Value.Results.Single().Value;
		}

		/// <summary>
		/// The notes sync client of this database with the servers' notes service, as the servers' first user.
		/// </summary>
		public SyncV3Client CreateSyncClient(StandInServers servers)
		{
			var user = servers.Users[0];
			// The base URI plus the notes root, minus its leading slash, gives the endpoint
			// address with a single slash between them.
			var api = new HttpClientNotesApi(new ServiceSettingsFactory("tests", user.ConsumerToken, user.ConsumerSecret, user.AccessToken, user.AccessSecret, () => new HttpClientHandler())
				.Create(servers.BaseUri.AbsoluteUri + StandInServers.NotesRoot.TrimStart('/')));
			// The sync client reads and writes this context's repository, so a successful sync
			// leaves the downloaded items in its database.
			return FacilitySyncClient.Create(Repository, new NotesApiSyncClient(api), null);
		}

		public void Dispose()
		{
			// The folder is disposed last because it holds the database file that the caller and
			// repository use.
			m_caller?.Dispose();
			m_repository?.Dispose();
			m_folder.Dispose();
		}

		/// <summary>
		/// The local user id given to the repository; items created by another user, such as "7",
		/// keep that user's id.
		/// </summary>
		public const int UserId = 42;

		readonly TestFolder m_folder = new TestFolder();
		SqliteNotesClientRepository m_repository;
		ClientNotesApi m_api;
		NotesApiCaller m_caller;
	}

	/// <summary>
	/// A digital library holding only what the tests give it: current resource versions, rich text as XML whose plain
	/// text is its inner text, and text ranges that stay where they are within a version.
	/// </summary>
	sealed class TestDigitalLibraryService : INotesDigitalLibraryService
	{
		/// <summary>
		/// Maps resource ids to current versions; GetResourceVersionsAsync leaves out ids that are
		/// missing here.
		/// </summary>
		public Dictionary<string, string> CurrentVersions { get; } = new Dictionary<string, string>();

		public Task<MilestonesData> GetMilestonesAsync(string resourceId, string resourceVersion, int indexedOffset, int indexedLength, CancellationToken cancellationToken) =>
			Task.FromResult(new MilestonesDataBuilder().Build());

		/// <summary>
		/// Picks the raw reference of the first anchor that has one, or null when none does.
		/// </summary>
		public Task<string> GetBestAnchorDataTypeReferenceAsync(IReadOnlyList<NoteAnchorDto> anchors, CancellationToken cancellationToken) =>
			Task.FromResult(anchors.Select(x => x.Reference?.Raw).FirstOrDefault(x => x != null));

		/// <summary>
		/// Gives one milestone per reference, named by the text before the first dot ("bible" for
		/// "bible.45.1.7"). Its key span runs from the raw bytes to the raw text plus U+FFFF, so
		/// longer references with the same start fall inside it.
		/// </summary>
		public Task<IReadOnlyList<ReferenceMilestoneData>> GetReferenceMilestonesAsync(string rawReference, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<ReferenceMilestoneData>>(new[] { new ReferenceMilestoneData { Name = rawReference.Split('.')[0], StartSortKey = Encoding.UTF8.GetBytes(rawReference), PastEndSortKey = Encoding.UTF8.GetBytes(rawReference + "\uffff") } });

		/// <summary>
		/// The sort key is the raw reference as UTF-8 bytes, so references order byte by byte.
		/// </summary>
		public Task<byte[]> GetReferenceSortKeyAsync(string rawReference, IReadOnlyList<string> bibleDataTypeNames, CancellationToken cancellationToken) =>
			Task.FromResult(Encoding.UTF8.GetBytes(rawReference));

		/// <summary>
		/// Rich text counts as valid only when it parses as XML; the parser's message becomes an
		/// InvalidRequest failure.
		/// </summary>
		public Task<ServiceResult> ValidateRichTextXmlAsync(string xml, CancellationToken cancellationToken)
		{
			try
			{
				XDocument.Parse(xml);
				return Task.FromResult(ServiceResult.Success());
			}
			catch (System.Xml.XmlException exception)
			{
				return Task.FromResult<ServiceResult>(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest(exception.Message)));
			}
		}

		/// <summary>
		/// Plain text is the root's concatenated inner text, so "&lt;p&gt;Grace and
		/// peace&lt;/p&gt;" becomes "Grace and peace".
		/// </summary>
		public Task<string> ConvertRichTextXmlToPlainTextAsync(string xml, CancellationToken cancellationToken) =>
			Task.FromResult(XDocument.Parse(xml).Root.Value);

		public Task<IReadOnlyList<(string ResourceId, string ResourceVersion)>> GetResourceVersionsAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<(string, string)>>(resourceIds.Where(CurrentVersions.ContainsKey).Select(x => (x, CurrentVersions[x])).ToList());

		/// <summary>
		/// Each item is answered separately: items without an indexed offset fail, and the rest
		/// echo their resource, version, offset and length, so anchors never move.
		/// </summary>
		public Task<ServiceResult<IReadOnlyList<ServiceResult<TextRangeResponse>>>> GetTextRangeBatchAsync(IReadOnlyList<TextRangeRequest> items, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success<IReadOnlyList<ServiceResult<TextRangeResponse>>>(items.Select(x => x.IndexedOffset is null ?
				(ServiceResult<TextRangeResponse>) ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Saved text ranges are not supported.")) :
				ServiceResult.Success(new TextRangeResponse { ResourceId = x.ResourceId, ResourceVersion = x.ResourceVersion, IndexedOffset = x.IndexedOffset, IndexedLength = x.IndexedLength })).ToList()));

		public Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetWordNumberCorporaAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyDictionary<string, IReadOnlyList<string>>>(new Dictionary<string, IReadOnlyList<string>>());

		public Task<IReadOnlyList<WordNumberSet>> GetWordNumbersForTextRangesAsync(IReadOnlyList<(string ResourceId, string ResourceVersion, int IndexedOffset, int IndexedLength)> textRanges, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<WordNumberSet>>(new WordNumberSet[textRanges.Count]);

		public Task<IReadOnlyList<IReadOnlyList<(int IndexedOffset, int IndexedLength)>>> GetTextRangesForWordNumbersAsync(string resourceId, string resourceVersion, IReadOnlyList<WordNumberSet> wordNumberSets, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<IReadOnlyList<(int, int)>>>(wordNumberSets.Select(x => (IReadOnlyList<(int, int)>) new (int, int)[0]).ToList());

		public WordNumberSet TryLoadWordNumberSet(byte[] bytes) => null;

		/// <summary>
		/// "bible" is the only bible data type, which matches the prefix of the raw references the
		/// tests use.
		/// </summary>
		public Task<DataTypePreferences> GetDataTypePreferencesAsync(CancellationToken cancellationToken) =>
			Task.FromResult(new DataTypePreferences { BibleDataTypes = new[] { "bible" }, BibleBooks = new int[0] });
	}
}

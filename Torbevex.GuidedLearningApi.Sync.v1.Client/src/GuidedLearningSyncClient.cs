/*
 * Adapts a generic V3 document sync client to the Guided Learning Facility API. The constructor
 * hands the base class a private DocumentClient wrapper whose Core overrides call
 * SyncServiceUtility and convert each result into a V3 response object. Failed results go through
 * MapErrorResponse, which turns error codes into bad-request, not-found or unavailable markers.
 * The outer class creates server documents for local documents that have no sync id yet, batches
 * pending items for upload, and fetches missing parent headings during download. The outer class
 * and the wrapper each keep a reference to the same service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Facility.Core;
using Libronix.Utility;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Libronix.Utility.Threading;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using static Lorvinix.Sync.V3.DocumentClient;
using SyncItem = Lorvinix.Sync.V3.SyncItem;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Encapsulates a synchronization client for Guided Learning.
	/// </summary>
	public sealed class GuidedLearningSyncClient : SyncV3Client
	{
		/// <summary>
		/// Creates a new sync client.
		/// </summary>
		/// <param name="openRepository">The function that creates a repository.</param>
		/// <param name="syncService">The sync service Facility API.</param>
		/// <param name="syncUploadDelay">How long to wait after last local change before initiating upload; or null for default.</param>
		/// <param name="userEventManager">The user event manager.</param>
		public GuidedLearningSyncClient(Func<GuidedLearningSyncClientRepository> openRepository, IGuidedLearningSyncApi syncService, TimeSpan? syncUploadDelay,
				IUserEventManager userEventManager)
			: base(openRepository, new DocumentClientWrapper(syncService), syncUploadDelay, userEventManager)
		{
			// The base constructor has already run with a wrapper built from this argument, so a
			// null service is rejected only after that wrapper exists.
			if (syncService == null)
				throw new ArgumentNullException(nameof(syncService));

			m_syncService = syncService;
		}

		/// <inheritdoc />
		protected override string ShortNameCore => "GuidedLearning";

		/// <inheritdoc />
		protected override async Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState workState)
		{
			// Only the Guided Learning repository can list documents that lack ids, so any other
			// repository type is reported as an invalid change set.
			var clientRepo = repository as GuidedLearningSyncClientRepository;
			if (clientRepo == null)
				return SyncStatus.InvalidChangeSet;

			foreach (var documentToCreate in clientRepo.GetDocumentsWithoutId())
			{
				// Cancellation stops between documents. Documents created before that point keep
				// the ids already stored for them.
				if (workState.Canceled)
					return SyncStatus.FailedToApply;

				// The external id, in this rendered form, becomes the temporary id sent with the
				// create request.
				var tempId = documentToCreate.ExternalId.ToLowerNoDashString();
				var result = await SyncServiceUtility.CreateDocumentAsync(m_syncService, serverId, clientId, documentToCreate.TemplateToken, documentToCreate.TemplateVersion, tempId);

				// A failure that HandleResponseErrorsAsync maps to Success skips this document,
				// which keeps no id and is sent again on a later pass.
				if (result.IsFailure)
				{
					// OurDocumentResponse only gives the generic mapper a type it can construct
					// for a create failure.
					var ourResponse = MapErrorResponse<OurDocumentResponse>(result.Error);
					var status = await HandleResponseErrorsAsync(repository, ourResponse).ConfigureAwait(false);

					if (status != SyncStatus.Success)
						return status;

					continue;
				}

				// A created document and one the server reports as already existing are handled
				// alike, so a repeated create still yields an id and version.
				var createdItem = result.Value.Created ?? result.Value.Existing;
				if (createdItem == null || createdItem.Version == null)
				{
					Log.Error("Received a malformed CreateDocumentResponse from the server.");
					return SyncStatus.TransientClientError;
				}

				// The parsed id is only a validity check; the raw id string from the server is
				// what gets stored.
				var id = SyncId.TryParse(createdItem.Id);

				if (id == null)
				{
					return SyncStatus.TransientClientError;
				}

				// Storing the server id and version marks the document as created, so the next
				// GetDocumentsWithoutId call no longer returns it.
				repository.SetSyncIdForItem(documentToCreate.InternalId, createdItem.Id, createdItem.Version.Value);
			}

			return SyncStatus.Success;
		}

		/// <inheritdoc />
		protected override IEnumerable<ReadOnlyCollection<SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems)
		{
			var items = repository.GatherItemsToSubmit(includeErrorItems);
			// When the caller gives no limit, batches hold at most c_maxItems items.
			return items.EnumerateBatches(maxItems ?? c_maxItems);
		}

		/// <inheritdoc />
		protected override bool IsValidSyncId(string syncId)
		{
			return SyncId.TryParse(syncId) != null;
		}

		/// <inheritdoc />
		protected override async Task<SyncStatus> DownloadMissingParentItemsAsync(SyncClientRepository repository, SyncItem syncItem)
		{
			var parsedSyncId = SyncId.TryParse(syncItem.RenderedSyncId);
			if (parsedSyncId == null)
			{
				return SyncStatus.InvalidChangeSet;
			}

			var clientRepo = repository as GuidedLearningSyncClientRepository;
			if (clientRepo == null)
				return SyncStatus.InvalidChangeSet;

			// Headings need no parent, deleted items need none, and a document already held
			// locally needs nothing fetched.
			if (parsedSyncId.Kind == SyncItemKind.Heading || syncItem.IsDeleted || clientRepo.HasDocument(parsedSyncId.DocId))
				return SyncStatus.Success;

			// The heading is looked up by the document id taken from the item's sync id. It is
			// integrated as a new item, since the local repository has no such document.
			var head = await TryDownloadAsync(repository, SyncId.CreateHeadingId(parsedSyncId.DocId).Render()).ConfigureAwait(false);
			if (head.Status == SyncStatus.Success)
			{
				repository.IntegrateItem(head.SyncItem, existing: null);
				return SyncStatus.Success;
			}

			// The item itself is fetched only to pick the log message. Either way the sync
			// continues with Success.
			var doc = await TryDownloadAsync(repository, parsedSyncId.Render()).ConfigureAwait(false);
			if (doc.Status == SyncStatus.Success)
			{
				Log.Error(StringUtility.FormatInvariant("Document does not exist on the server, but the item does. Possible inconsistent state. SyncId: {0}", parsedSyncId.Render()));
			}
			else
			{
				Log.Warn(StringUtility.FormatInvariant("Document or item does not exist on the server. We likely haven't seen a tombstone for this item. SyncId: {0}",
						parsedSyncId.Render()));
			}

			// continue processing anyway, as there's nothing we can do to fix this.
			return SyncStatus.Success;
		}

		/// <inheritdoc />
		protected override SyncStatus HandleBadRequest(BadRequestResponse badRequest)
		{
			// A "wrongServerId" code is not counted as a failure here. MapErrorResponse passes
			// that code through as a bad request.
			if (badRequest.Code == "wrongServerId")
				return SyncStatus.Success;

			Log.Error(StringUtility.FormatInvariant("The client submitted a bad request. Code: {0}, Message: {1}", badRequest.Code, badRequest.Message));
			return SyncStatus.FailedToApply;
		}

		/// <summary>
		/// Builds an error-only response from a service error. For example, code "NotFound" sets
		/// NotFound and leaves both other fields null, and a code none of the checks match yields a
		/// response with all three error fields empty.
		/// </summary>
		internal static T MapErrorResponse<T>(ServiceErrorDto error)
			where T: DocumentResponse, new()
		{
			return new T
			{
				BadRequestResponse = error.Code == "InvalidRequest" || error.Code == "wrongServerId"
					? new BadRequestResponse
					{
						Code = error.Code,
						Message = error.Message,
					}
					: null,
				NotFound = error.Code == "NotFound",
				UnavailableResponse = error.Code == "ServiceUnavailable"
					? new UnavailableResponse
					{
						Code = error.Code,
					}
					: null,
			};
		}

		private sealed class OurDocumentResponse : DocumentResponse
		{
			public OurDocumentResponse()
			{
			}
		}

		/// <summary>
		/// Requests go through the Facility API in the Core overrides below. The URI and request
		/// hooks throw, so any path that would build a plain web request fails instead of sending
		/// one.
		/// </summary>
		private sealed class DocumentClientWrapper : DocumentClient
		{
			public DocumentClientWrapper(IGuidedLearningSyncApi syncService)
				: base(new Uri("htt://not_used"), new JsonWebServiceClientSettings())
			{
				m_syncService = syncService;
			}

			protected override async Task<ServerIdResponse> GetServerIdAsyncCore()
			{
				var result = await SyncServiceUtility.GetServerIdAsync(m_syncService).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<ServerIdResponse>(result.Error);

				// A missing epoch becomes 0. When there are no previous ids, PreviousIds is null
				// rather than an empty collection.
				return new ServerIdResponse
				{
					OK = new ServerIdInfo
					{
						ServerId = result.Value.ServerId,
						PreviousIds = result.Value.PreviousServerIds
							.EmptyIfNull()
							.Select(x => new PreviousServerId
							{
								ServerId = x.ServerId,
								Epoch = x.Epoch ?? 0,
							})
							.ToReadOnlyCollection()
							.NullIfEmpty(),
					},
				};
			}

			protected override async Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId)
			{
				var result = await SyncServiceUtility.GetSyncItemAsync(m_syncService, syncId).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<SyncItemResponse>(result.Error);

				// A successful fetch returns the item mapped to the V3 download form as the OK
				// value.
				return new SyncItemResponse { OK = result.Value.Item.MapForDownload() };
			}

			protected override async Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone)
			{
				var result = await SyncServiceUtility.SyncDownAsync(m_syncService, serverId, clientId, milestone).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<LatestItemsResponse>(result.Error);

				var syncDown = result.Value;
				// Absent collections from the service stay null. A missing Partial flag means
				// false, and a missing version or epoch on an accepted upload means 0.
				return new LatestItemsResponse
				{
					OK = new LatestItems()
					{
						Milestone = syncDown.Milestone,
						Items = syncDown.Items?.Select(SyncItemUtility.MapForDownload).ToReadOnlyCollection(),
						Partial = syncDown.Partial ?? false,
						Uploads = syncDown.Uploads?.Select(upload => new UploadResult
						{
							Id = upload.Id,
							Success = upload.Success?.Select(x => new SuccessfulItem { Id = x.Id, Version = x.Version ?? 0, Epoch = x.Epoch ?? 0 }).ToReadOnlyCollection(),
							Conflicts = upload.Conflicts?.Select(x => new ConflictingItem
							{
								Id = x.Id,
								Conflict = x.ConflictingItem.MapForDownload(),
								Original = x.OriginalItem.MapForDownload(),
								Recommended = x.RecommendedItem.MapForDownload(),
								Submitted = x.SubmittedItem.MapForDownload(),
							}).ToReadOnlyCollection(),
						}).ToReadOnlyCollection(),

						Requests = syncDown.Requests?.ToReadOnlyCollection(),
					},
				};
			}

			protected override async Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<SyncItem> items)
			{
				// A null item sequence is passed on as null. Otherwise each item is mapped to the
				// upload form before sending.
				var result = await SyncServiceUtility.SyncUpAsync(m_syncService, serverId, clientId, items?.Select(SyncItemUtility.MapForUpload).ToReadOnlyCollection()).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<UploadItemsResponse>(result.Error);

				// Only the upload id comes back here; per-item results arrive later in the Uploads
				// of a download response.
				return new UploadItemsResponse
				{
					Accepted = new UploadInfo { UploadId = result.Value.UploadId },
				};
			}

			protected override void OnGetRequestUri(ref Uri uri)
			{
				throw new NotSupportedException();
			}

			protected override void OnRequestCreated(WebServiceRequestBase request)
			{
				throw new NotSupportedException(nameof(OnRequestCreated));
			}

			private readonly IGuidedLearningSyncApi m_syncService;
		}

		/// <summary>
		/// Default batch size for GetBatchedItemsToSubmit.
		/// </summary>
		private const int c_maxItems = 100;
		private readonly IGuidedLearningSyncApi m_syncService;
	}
}

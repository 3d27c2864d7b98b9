/*
 * Adapts a facility sync API and a client repository to the DocumentClient base, so that shared
 * sync logic can fetch server IDs, single or batched items, incremental downloads and uploads
 * through this API. Each override builds a FacilitySyncClientInfo from IDs, which are either read
 * from repository properties or passed in by the caller, plus the repository's API schema. It then
 * calls the API and turns failures into typed error responses through
 * FacilitySyncDocumentClient.MapErrorResponse. Downloaded DTOs are cast to T and wrapped with
 * FacilitySyncItem.Create, and uploaded items are unwrapped back to their DTOs. Every API call
 * passes CancellationToken.None.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility;
using Libronix.Utility.Json.Web;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;

namespace Torbevex.FacilitySync.LorvinixSync
{
	internal sealed class FacilitySyncDocumentClient<T> : DocumentClient
		where T : IFacilitySyncItemDto
	{
		/// <summary>
		/// The URI and settings handed to the base are not used by these overrides, which send all
		/// requests through m_api.
		/// </summary>
		public FacilitySyncDocumentClient(IFacilitySyncApi api, IFacilitySyncClientRepository<T> repository)
			: base(new Uri("http://unused.example.com/"), new JsonWebServiceClientSettings())
		{
			m_api = api;
			m_repository = repository;
		}

		/// <summary>
		/// This info is built from the client ID only, with no server ID. A previous entry with no
		/// epoch gets epoch 0, and an empty or missing history becomes a null PreviousIds rather
		/// than an empty collection.
		/// </summary>
		protected override async Task<ServerIdResponse> GetServerIdAsyncCore()
		{
			// get server ID and ID history
			string clientId = await m_repository.GetPropertyAsync(FacilitySyncClientProperty.ClientId, CancellationToken.None).ConfigureAwait(false);
			var info = new FacilitySyncClientInfo(clientId, m_repository.ApiSchema);
			var serverInfo = await m_api.GetSyncServerInfoAsync(info, CancellationToken.None).ConfigureAwait(false);
			if (serverInfo.IsFailure)
				return FacilitySyncDocumentClient.MapErrorResponse<ServerIdResponse>(serverInfo.Error);
			var result = serverInfo.Value;

			return new ServerIdResponse
			{
				OK = new ServerIdInfo
				{
					ServerId = result.ServerId,
					PreviousIds = result.Previous
						.EmptyIfNull()
						.Select(x => new PreviousServerId
						{
							ServerId = x.ServerId,
							Epoch = x.Epoch.GetValueOrDefault(),
						})
						.ToReadOnlyCollection()
						.NullIfEmpty(),
				},
			};
		}

		/// <summary>
		/// Caps each batch request at 100 sync IDs.
		/// </summary>
		protected override int MaxSyncItemBatchSizeCore => 100;

		/// <summary>
		/// Sends a one-element batch and returns its only response.
		/// </summary>
		protected override async Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId) =>
			(await DoGetSyncItemBatchAsyncCore(new[] { syncId }).ConfigureAwait(false))[0];

		protected override Task<ReadOnlyCollection<SyncItemResponse>> GetSyncItemBatchAsyncCore(IEnumerable<string> syncIds) =>
			DoGetSyncItemBatchAsyncCore(syncIds);

		async Task<ReadOnlyCollection<SyncItemResponse>> DoGetSyncItemBatchAsyncCore(IEnumerable<string> syncIds)
		{
			string clientId = await m_repository.GetPropertyAsync(FacilitySyncClientProperty.ClientId, CancellationToken.None).ConfigureAwait(false);
			string serverId = await m_repository.GetPropertyAsync(FacilitySyncClientProperty.ServerId, CancellationToken.None).ConfigureAwait(false);
			var info = new FacilitySyncClientInfo(serverId, clientId, m_repository.ApiSchema);
			// Materialized once so that the API request and the loop below both use the same IDs
			// and the same count.
			var readOnlySyncIds = syncIds.ToReadOnlyCollection();
			var result = await m_api.GetSyncItemsAsync(info, readOnlySyncIds, CancellationToken.None).ConfigureAwait(false);
			var responses = new List<SyncItemResponse>();
			for (int index = 0; index < readOnlySyncIds.Count; index++)
			{
				// Results are read by position, so they must match the request order. If the whole
				// call failed, Map keeps that error, and each ID gets the same error response; for
				// example, three IDs give three error entries.
				var item = result.Map(x => x.Results[index]);
				responses.Add(item.IsSuccess ?
					new SyncItemResponse { OK = FacilitySyncItem.Create<T>((T) item.Value) } :
					FacilitySyncDocumentClient.MapErrorResponse<SyncItemResponse>(item.Error));
			}
			return responses.AsReadOnly();
		}

		/// <summary>
		/// The milestone is passed through as given. A missing Partial flag is read as false, and a
		/// missing Items, Uploads or Requests list stays null.
		/// </summary>
		protected override async Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone)
		{
			var info = new FacilitySyncClientInfo(serverId, clientId, m_repository.ApiSchema);
			var result = await m_api.SyncDownAsync(info, milestone, CancellationToken.None).ConfigureAwait(false);
			if (result.IsFailure)
				return FacilitySyncDocumentClient.MapErrorResponse<LatestItemsResponse>(result.Error);
			var responseDto = result.Value;
			// Each upload item is sorted by which of Success, Conflict and Error is non-null, so
			// an item with two of them set appears in both lists. An upload with null Items gets
			// three empty collections.
			var response = new LatestItems
			{
				Milestone = responseDto.Milestone,
				Partial = responseDto.Partial.GetValueOrDefault(),
				Items = responseDto.Items
					?.Select<IFacilitySyncItemDto, SyncItem>(x => FacilitySyncItem.Create<T>((T) x))
					.ToReadOnlyCollection(),
				Uploads = responseDto.Uploads
					?.Select(upload => new UploadResult
					{
						Id = upload.UploadId,
						Success = (upload.Items
							?.Where(x => x.Success != null)
							.Select(x => new SuccessfulItem
							{
								Id = x.ItemId,
								Version = x.Success.RevisionNumber.GetValueOrDefault(),
								Epoch = x.Success.Epoch.GetValueOrDefault(),
							}))
							.EmptyIfNull()
							.ToReadOnlyCollection(),
						Conflicts = (upload.Items
							?.Where(x => x.Conflict != null)
							.Select(x => new ConflictingItem
							{
								Id = x.ItemId,
								Recommended = FacilitySyncItem.Create<T>((T) x.Conflict.Recommended),
							}))
							.EmptyIfNull()
							.ToReadOnlyCollection(),
						Errors = (upload.Items
							?.Where(x => x.Error != null)
							.Select(x => new ErrorItem
							{
								Id = x.ItemId,
								ErrorCode = x.Error.Code,
								Message = x.Error.Message,
							}))
							.EmptyIfNull()
							.ToReadOnlyCollection(),
					})
					.ToReadOnlyCollection(),
				Requests = responseDto.Requests?.ToReadOnlyCollection(),
			};
			return new LatestItemsResponse { OK = response };
		}

		protected override async Task<UploadItemsResponse> SubmitItemsAsyncCore(
			string serverId, string clientId, IEnumerable<SyncItem> items)
		{
			var info = new FacilitySyncClientInfo(serverId, clientId, m_repository.ApiSchema);
			// Each item must be a FacilitySyncItem<T>, or the cast throws. A null items sequence
			// is passed to the API as null.
			var result = await m_api.SyncUpAsync(info, items?.Select(x => (IFacilitySyncItemDto) ((FacilitySyncItem<T>) x).Dto), CancellationToken.None)
				.ConfigureAwait(false);
			return result.IsFailure ?
				FacilitySyncDocumentClient.MapErrorResponse<UploadItemsResponse>(result.Error) :
				new UploadItemsResponse { Accepted = new UploadInfo { UploadId = result.Value.UploadId } };
		}

		private readonly IFacilitySyncApi m_api;
		private readonly IFacilitySyncClientRepository<T> m_repository;
	}
}

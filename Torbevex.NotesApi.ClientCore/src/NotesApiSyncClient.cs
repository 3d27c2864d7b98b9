using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.v1;
using Facility.Core;
using Libronix.Utility.Logging;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// Implements a Sync API client that talks to a Notes API server.
	/// </summary>
	public sealed class NotesApiSyncClient : IFacilitySyncApi
	{
		/// <summary>
		/// Creates a NotesApiSyncClient.
		/// </summary>
		/// <param name="api">The Notes API to wrap.</param>
		public NotesApiSyncClient(INotesApi api)
			: this(api, null)
		{
		}

		/// <summary>
		/// Creates a NotesApiSyncClient.
		/// </summary>
		/// <param name="api">The Notes API to wrap.</param>
		/// <param name="loggingService">The logging service to use.</param>
		public NotesApiSyncClient(INotesApi api, LoggingService? loggingService)
		{
			m_api = api;
			m_logger = (loggingService ?? LoggingService.Default).GetLogger(nameof(NotesApiSyncClient));
		}

		/// <summary>
		/// Gets information about the sync server.
		/// </summary>
		/// <param name="clientInfo">Information about the sync client and schema.</param>
		/// <param name="cancellationToken">An optional cancellation token.</param>
		public async Task<ServiceResult<IFacilityGetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(FacilitySyncClientInfo clientInfo, CancellationToken cancellationToken)
		{
			// ServerId is not sent here, unlike in the other sync calls.
			var request = new GetSyncServerInfoRequestDto
			{
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
			};

			// The mapping only upcasts the generated DTO to the sync interface, and a failed
			// result passes through unchanged.
			return (await m_api.GetSyncServerInfoAsync(request, cancellationToken).ConfigureAwait(false))
				.Map<IFacilityGetSyncServerInfoResponseDto>(x => x);
		}

		/// <summary>
		/// Gets sync items.
		/// </summary>
		/// <param name="clientInfo">Information about the sync client and schema.</param>
		/// <param name="itemIds">The IDs of the items to get.</param>
		/// <param name="cancellationToken">An optional cancellation token.</param>
		public async Task<ServiceResult<IFacilityGetSyncItemsResponseDto>> GetSyncItemsAsync(FacilitySyncClientInfo clientInfo,
			IEnumerable<string> itemIds, CancellationToken cancellationToken)
		{
			// The IDs are materialized once so the same list is both sent and logged without
			// enumerating the source twice.
			var itemIdList = itemIds.ToList();
			var response = (await m_api.GetSyncItemsAsync(new GetSyncItemsRequestDto
			{
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				ServerId = clientInfo.ServerId,
				ItemIds = itemIdList,
			}, cancellationToken).ConfigureAwait(false));
			// The log line is written whether or not the call succeeded, and it lists at most the
			// first 10 IDs; for 25 items it shows the count 25 followed by ten IDs.
			m_logger.Info("Downloaded {0} sync items: {1}", itemIdList.Count, string.Join(", ", itemIdList.Take(10)));
			return response.Map<IFacilityGetSyncItemsResponseDto>(x => x);
		}

		/// <summary>
		/// Creates sync items.
		/// </summary>
		/// <param name="clientInfo">Information about the sync client and schema.</param>
		/// <param name="items">The items to create.</param>
		/// <param name="cancellationToken">An optional cancellation token.</param>
		public async Task<ServiceResult<IFacilityCreateSyncItemsResponseDto>> CreateSyncItemsAsync(FacilitySyncClientInfo clientInfo,
			IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken)
		{
			var response = (await m_api.CreateSyncItemsAsync(new CreateSyncItemsRequestDto
			{
				ServerId = clientInfo.ServerId,
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				Items = items?.Select(x => (SyncItemDto) x).ToList(),
			}, cancellationToken).ConfigureAwait(false));
			return response.Map<IFacilityCreateSyncItemsResponseDto>(x => x);
		}

		/// <summary>
		/// Syncs items to the server.
		/// </summary>
		/// <param name="clientInfo">Information about the sync client and schema.</param>
		/// <param name="items">The items to sync up.</param>
		/// <param name="cancellationToken">An optional cancellation token.</param>
		public async Task<ServiceResult<IFacilitySyncUpResponseDto>> SyncUpAsync(FacilitySyncClientInfo clientInfo,
			IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken)
		{
			var response = (await m_api.SyncUpAsync(new SyncUpRequestDto
			{
				ServerId = clientInfo.ServerId,
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				Items = items?.Select(x => (SyncItemDto) x).ToList(),
			}, cancellationToken).ConfigureAwait(false));
			return response.Map<IFacilitySyncUpResponseDto>(x => x);
		}

		/// <summary>
		/// Syncs items from the server.
		/// </summary>
		/// <param name="clientInfo">Information about the sync client and schema.</param>
		/// <param name="since">Get items changed after this cursor.</param>
		/// <param name="cancellationToken">An optional cancellation token.</param>
		public async Task<ServiceResult<IFacilitySyncDownResponseDto>> SyncDownAsync(FacilitySyncClientInfo clientInfo, string? since, CancellationToken cancellationToken)
		{
			var response = (await m_api.SyncDownAsync(new SyncDownRequestDto
			{
				ServerId = clientInfo.ServerId,
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				Since = since,
			}, cancellationToken).ConfigureAwait(false));
			return response.Map<IFacilitySyncDownResponseDto>(x => x);
		}

		private readonly INotesApi m_api;
		private readonly Logger m_logger;
	}
}

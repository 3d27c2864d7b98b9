// Stands in for Torbevex.FacilitySync's IFacilitySyncApi (outside library): the item-sync protocol a sync client talks to (Torbevex.NotesApi.ClientCore's NotesApiSyncClient serves it, Torbevex.FacilitySync.LorvinixSync calls it).
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.FacilitySync
{
	/// <summary>
	/// The item-sync protocol: server info, items by ID, creating items, uploading and downloading changes.
	/// </summary>
	public interface IFacilitySyncApi
	{
		Task<ServiceResult<IFacilityGetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(FacilitySyncClientInfo clientInfo, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilityGetSyncItemsResponseDto>> GetSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<string> itemIds, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilityCreateSyncItemsResponseDto>> CreateSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilitySyncUpResponseDto>> SyncUpAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilitySyncDownResponseDto>> SyncDownAsync(FacilitySyncClientInfo clientInfo, string since, CancellationToken cancellationToken);
	}
}

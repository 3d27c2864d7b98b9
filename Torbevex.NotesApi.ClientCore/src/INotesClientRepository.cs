/*
 * Combines the sync client repository for SyncItemDto with the common notes repository. It adds
 * client-side calls for checking full sync, saving the cache, marking all anchors for update and
 * resetting reference sort keys for given Bible data types, plus AnchorsUpdated and NeedsCacheSave
 * events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore
{
	public interface INotesClientRepository : IFacilitySyncClientRepository3<SyncItemDto>, INotesCommonRepository
	{
		Task<bool> IsFullySyncedAsync(CancellationToken cancellationToken);
		Task SaveCacheAsync(CancellationToken cancellationToken);
		Task AllAnchorsNeedUpdateAsync(CancellationToken cancellationToken);
		Task ResetReferenceSortKeysAsync(IReadOnlyList<string> bibleDataTypes, CancellationToken cancellationToken);
		event EventHandler AnchorsUpdated;
		event EventHandler NeedsCacheSave;
	}
}

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Upkeep jobs of a Notes API beyond the service methods: resource versions, anchors and caches.
	/// </summary>
	public interface INotesApiCore
	{
		event EventHandler AnchorsUpdated;

		event EventHandler NeedsCacheSave;

		Task<int> UpdateCurrentResourcesAsync(CancellationToken cancellationToken);

		Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken);

		Task<int> UpdateAnchorsAsync(UpdateAnchorsSettings settings, CancellationToken cancellationToken);

		Task SaveWordNumberCacheAsync(CancellationToken cancellationToken);

		Task AllAnchorsNeedUpdateAsync(CancellationToken cancellationToken);
	}
}

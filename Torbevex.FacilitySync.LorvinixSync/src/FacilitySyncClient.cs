using System;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;

namespace Torbevex.FacilitySync.LorvinixSync
{
	/// <summary>
	/// Extensions for a Facility Sync client.
	/// </summary>
	public static class FacilitySyncClient
	{
		/// <summary>
		/// Creates a Facility Sync client.
		/// </summary>
		/// <typeparam name="T">The DTO type of the items.</typeparam>
		/// <param name="repository">The repository.</param>
		/// <param name="api">The API.</param>
		/// <param name="userEventManager">The user event manager.</param>
		public static SyncV3Client Create<T>(IFacilitySyncClientRepository<T> repository, IFacilitySyncApi api, IUserEventManager? userEventManager)
			where T : IFacilitySyncItemDto
		{
			// The client constructor dereferences both arguments, so they are rejected here before
			// any base client is built; the user event manager may be null.
			if (repository == null)
				throw new ArgumentNullException(nameof(repository));
			if (api == null)
				throw new ArgumentNullException(nameof(api));

			// The returned client subscribes to the repository's ItemChanged event, so it stays
			// reachable for as long as the repository is.
			return new FacilitySyncClient<T>(repository, api, userEventManager);
		}

		/// <summary>
		/// Synchronizes asynchronously.
		/// </summary>
		/// <param name="client">The client.</param>
		/// <param name="purpose">The sync purpose</param>
		/// <param name="restrictions">The sync restrictions.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static Task<SyncResult> SyncAsync(this SyncV3Client client, SyncPurpose purpose = default, SyncRestrictions restrictions = default, CancellationToken cancellationToken = default)
		{
			// Adapts a plain cancellation token to the work state the base sync API expects.
			return client.SyncAsync(purpose, restrictions, WorkState.FromCancellationToken(cancellationToken));
		}
	}
}

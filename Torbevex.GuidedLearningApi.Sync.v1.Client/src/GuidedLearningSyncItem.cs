using System;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// An item hosted on the sync server.
	/// </summary>
	public abstract class GuidedLearningSyncItem : SyncItem
	{
		/// <summary>
		/// The base constructor runs first and receives null for a null syncId. The null check here
		/// then throws, so SyncId is never null on a constructed item.
		/// </summary>
		protected GuidedLearningSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson)
			: base(syncId?.Render(), isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			if (syncId is null)
				throw new ArgumentNullException(nameof(syncId));

			SyncId = syncId;
		}

		/// <summary>
		/// Returns a new item of this type that differs only by version and epoch.
		/// </summary>
		public abstract GuidedLearningSyncItem CloneWithVerionAndEpoch(long version, int epoch);

		/// <summary>
		/// By default this returns the item unchanged. Only types that carry server-owned fields
		/// override it.
		/// </summary>
		public virtual GuidedLearningSyncItem CloneWithReadOnlyProperties(SyncItem item) => this;

		public SyncId SyncId { get; }
	}
}

using System;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Represents a deleted item with no content; it is always constructed with the deleted flag
	/// set and no extra-properties JSON.
	/// </summary>
	public sealed class TombstoneSyncItem : SyncItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TombstoneSyncItem"/> class.
		/// </summary>
		/// <param name="syncId">The rendered sync ID.</param>
		/// <param name="version">The sync item version, or null.</param>
		/// <param name="epoch">The epoch in which the sync item was loaded, or null.</param>
		/// <param name="modifiedDate">The date at which the sync item was modified.</param>
		public TombstoneSyncItem(string syncId, long? version, int? epoch, DateTimeOffset modifiedDate)
			: base(syncId, true, version, epoch, modifiedDate, null)
		{
		}

		/// <summary>
		/// Tombstones carry no content to compare, so callers must not compare their content
		/// equivalence.
		/// </summary>
		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			throw new NotSupportedException();
		}
	}
}

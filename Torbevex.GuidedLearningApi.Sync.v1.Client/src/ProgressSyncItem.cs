/*
 * Carries a user's current screen, completed screens and elapsed time for one guided learning
 * object, and compares them field by field for content equivalence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Represents synced user progress within a guided learning object.
	/// </summary>
	public sealed class ProgressSyncItem : GuidedLearningSyncItem
	{
		public ProgressSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson, int? currentScreenIndex, IEnumerable<int> completedScreenIndexes, int? elapsedSeconds)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			CurrentScreenIndex = currentScreenIndex;
			// A null sequence becomes an empty collection, so CompletedScreenIndexes is never
			// null.
			CompletedScreenIndexes = completedScreenIndexes.EmptyIfNull().ToReadOnlyCollection();
			ElapsedSeconds = elapsedSeconds;
		}

		public int? CurrentScreenIndex { get; }
		public ReadOnlyCollection<int> CompletedScreenIndexes { get; }
		public int? ElapsedSeconds { get; }

		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			// SequenceEqual is order-sensitive, so completed indexes [1, 2] and [2, 1] are not
			// equivalent. A null CurrentScreenIndex or ElapsedSeconds matches only null.
			return other is ProgressSyncItem progress && progress.CurrentScreenIndex == CurrentScreenIndex && progress.CompletedScreenIndexes.SequenceEqual(CompletedScreenIndexes) && progress.ElapsedSeconds == ElapsedSeconds;
		}

		/// <summary>
		/// Only version and epoch change; the completed indexes are passed back through the
		/// constructor as they stand.
		/// </summary>
		public override GuidedLearningSyncItem CloneWithVerionAndEpoch(long version, int epoch) => new ProgressSyncItem(SyncId, IsDeleted, version, epoch, ModifiedDate, ExtraPropertiesJson, CurrentScreenIndex, CompletedScreenIndexes, ElapsedSeconds);

		public static ProgressSyncItem TryMergeItems(ProgressSyncItem newerItem, ProgressSyncItem olderItem, ProgressSyncItem originalItem)
		{
			return null;
		}
	}
}

/*
 * Carries a guided learning object's session schedule as a recurrence rule plus a list of
 * sessions. Two schedules count as the same content when both parts are equivalent under
 * Libronix.Utility's Equivalence helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Libronix.Utility;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Represents synced user session schedules within a guided learning object.
	/// </summary>
	public sealed class ScheduleSyncItem : GuidedLearningSyncItem
	{
		public ScheduleSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson, SessionRecurrence sessionRecurrence, IEnumerable<Session> sessions)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			// Unlike progress items, a null session list is rejected here rather than turned into
			// an empty one.
			if (sessions is null)
				throw new ArgumentNullException(nameof(sessions));

			SessionRecurrence = sessionRecurrence;
			Sessions = sessions.ToReadOnlyCollection();
		}

		public SessionRecurrence SessionRecurrence { get; }
		public ReadOnlyCollection<Session> Sessions { get; }

		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			return other is ScheduleSyncItem schedule && Equivalence.AreEquivalent(schedule.SessionRecurrence, SessionRecurrence) && Equivalence.AreSequencesEquivalent(schedule.Sessions, Sessions);
		}

		/// <summary>
		/// Keeps the recurrence and sessions as they are and replaces only version and epoch.
		/// </summary>
		public override GuidedLearningSyncItem CloneWithVerionAndEpoch(long version, int epoch) => new ScheduleSyncItem(SyncId, IsDeleted, version, epoch, ModifiedDate, ExtraPropertiesJson, SessionRecurrence, Sessions);

		public static ScheduleSyncItem TryMergeItems(ScheduleSyncItem newerItem, ScheduleSyncItem olderItem, ScheduleSyncItem originalItem)
		{
			return null;
		}
	}
}

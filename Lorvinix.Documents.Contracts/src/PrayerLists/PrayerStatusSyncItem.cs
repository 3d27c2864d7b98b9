/*
 * Syncs a user's status for one prayer: the date it was last prayed and an optional schedule. IDs
 * are GUID strings. ConvertGuidToId writes them lowercase without dashes, while the parse methods
 * accept whatever format their parsers take. MergeChanges combines older and newer versions.
 * ValidateCore checks the ID, then the required content, then the schedule.
 */
using System;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Libronix.Utility.Json.Converters;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
	/// <summary>
	/// Represents prayer status as a workspace item
	/// </summary>
	public sealed class PrayerStatusSyncItem : SyncItem
	{
		public PrayerStatusSyncItem() {}

		/// <summary>
		/// The date the user last prayed the prayer
		/// </summary>
		[JsonProperty("lastPrayed", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		public DateTime? LastPrayed  { get; set; }

		/// <summary>
		/// The user's schedule for the prayer
		/// </summary>
		[JsonProperty("schedule", NullValueHandling = NullValueHandling.Ignore)]
		public PrayerSchedule Schedule { get; set; }

		public new PrayerStatusSyncItem Clone()
		{
			return (PrayerStatusSyncItem)CloneCore();
		}

		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToLowerNoDashString();
		}

		/// <summary>
		/// Unlike TryConvertIdToGuid, a malformed id throws a FormatException carrying an
		/// item-specific message. A null id throws ArgumentNullException from the Guid constructor
		/// instead.
		/// </summary>
		public static Guid ConvertIdToGuid(string id)
		{
			try
			{
				return new Guid(id);
			}
			catch (FormatException ex)
			{
				throw new FormatException("Prayer status item id is in an invalid format.", ex);
			}
		}

		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid result;
			return GuidUtility.TryParse(id, out result) ? result : default(Guid?);
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var item = other as PrayerStatusSyncItem;
			return item != null
				&& item.LastPrayed == this.LastPrayed
				&& Equivalence.AreEquivalent(item.Schedule, this.Schedule);
		}

		/// <summary>
		/// If Older's LastPrayed is later than Newer's, Older's date wins even though Newer is the
		/// base. Equal dates keep Newer's value.
		/// </summary>
		public static PrayerStatusSyncItem MergeChanges(MergeTriple<PrayerStatusSyncItem> mergeTriple)
		{
			// Starting from a clone of Newer means base-class state and any field not merged below
			// come from the newer version.
			var result = mergeTriple.Newer.Clone();

			// lastPrayed: null if neither is set; the one that is set; otherwise the later of the two
			result.LastPrayed = !mergeTriple.Older.LastPrayed.HasValue && mergeTriple.Newer.LastPrayed.HasValue ? mergeTriple.Newer.LastPrayed :
				mergeTriple.Older.LastPrayed.HasValue && !mergeTriple.Newer.LastPrayed.HasValue ? mergeTriple.Older.LastPrayed :
				mergeTriple.Older.LastPrayed.HasValue && mergeTriple.Newer.LastPrayed.HasValue ? DateTime.Compare(mergeTriple.Older.LastPrayed.Value, mergeTriple.Newer.LastPrayed.Value) <= 0 ? mergeTriple.Newer.LastPrayed : mergeTriple.Older.LastPrayed :
				(DateTime?)null;

			// Schedule is resolved by MergeTriple.MergeProperty, unlike LastPrayed, which is
			// chosen by date comparison above.
			result.Schedule = mergeTriple.MergeProperty(x => x.Schedule);

			return result;
		}

		protected override SyncItem CloneCore()
		{
			return new PrayerStatusSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// A malformed Id fails here, before any content checks.
			ConvertIdToGuid(this.Id);

			// Deleted items are exempt, so a deleted status may carry neither field.
			if (!LastPrayed.HasValue && Schedule == null && !IsDeleted)
				throw new SyncItemException("At least one of LastPrayed date or Schedule must be set for a non-deleted prayer status.");

			// Schedule validation runs only when a schedule is present.
			Schedule.IfNotNull(x => x.Validate());
		}

		private PrayerStatusSyncItem(PrayerStatusSyncItem source) : base(source)
		{
			this.LastPrayed = source.LastPrayed;
			// The schedule is cloned so the copy does not share a mutable PrayerSchedule with its
			// source.
			this.Schedule = source.Schedule.IfNotNull(x => x.Clone());
		}

		#region Constants

		public static string ServiceName = "PrayerStatuses";

		#endregion
	}
}

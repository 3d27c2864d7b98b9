/*
 * Represents one synced prayer list as a title, an optional group id and a read-only map from Guid
 * key to Prayer, serialized to JSON with null members left out. Equivalence, cloning, merging and
 * validation all treat a null Prayers map as empty, and each hands the per-prayer work to Prayer's
 * own IsEquivalentTo, Clone, MergeChanges and Validate. MergeChanges starts from a clone of the
 * newer side, so any base SyncItem state in the result comes from that side.
 */
using Lorvinix.Sync;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using Libronix.Utility;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
	public sealed class PrayerListSyncItem : SyncItem, IHasTitle, IHasGroup
	{
		public static string ServiceName = "PrayerLists";

		/// <summary>
		/// ValidateCore rejects titles longer than this, and the test is strictly greater-than, so
		/// a title of exactly 1000 characters passes.
		/// </summary>
		public static readonly int MaximumTitleLength = 1000;

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("groupId", NullValueHandling = NullValueHandling.Ignore)]
		public string GroupId { get; set; }

		[JsonProperty("prayers", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<Guid, Prayer> Prayers { get; set; }

		/// <summary>
		/// Pairs a dictionary key with its prayer so MergeCollection can match items by Id and
		/// compare them as one unit. Two pairs are equivalent only when their ids match and their
		/// prayers are equivalent.
		/// </summary>
		private class PrayerWithId : IHasEquivalence<PrayerWithId>
		{
			public Guid Id;
			public Prayer Prayer;

			public bool IsEquivalentTo(PrayerWithId other)
			{
				return other != null && Id == other.Id && Prayer.IsEquivalentTo(other.Prayer);
			}
		}

		public PrayerListSyncItem()
		{
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			PrayerListSyncItem prayerList = other as PrayerListSyncItem;
			// A null Prayers map on either side compares as an empty dictionary, so null and empty
			// are equivalent. Values are matched by key and compared with Prayer.IsEquivalentTo
			// rather than by reference.
			if (prayerList != null
				&& Title == prayerList.Title
				&& GroupId == prayerList.GroupId
				&& (prayerList.Prayers ?? DictionaryUtility.AsReadOnly(new Dictionary<Guid, Prayer>())).AreEqual<Guid, Prayer>(Prayers ?? DictionaryUtility.AsReadOnly(new Dictionary<Guid, Prayer>()), new GenericEqualityComparer<Prayer>((x, y) => x.IsEquivalentTo(y))))
			{
				return true;
			}
			return false;
		}

		protected override SyncItem CloneCore()
		{
			return new PrayerListSyncItem(this);
		}

		/// <summary>
		/// Hides the base Clone to return the concrete type; the cast holds because CloneCore
		/// builds a PrayerListSyncItem.
		/// </summary>
		public new PrayerListSyncItem Clone()
		{
			return (PrayerListSyncItem)CloneCore();
		}

		public static string ConvertGuidToId(Guid guid)
		{
			// Format "N" gives 32 hex digits with no dashes, which new Guid(string) in
			// ConvertIdToGuid accepts.
			return guid.ToString("N");
		}

		public static Guid ConvertIdToGuid(string id)
		{
			// A malformed id's FormatException is wrapped in one with a prayer-list message, and
			// the original is kept as the inner exception. A null id raises ArgumentNullException,
			// which this catch does not handle.
			try
			{
				return new Guid(id);
			}
			catch (FormatException e)
			{
				throw new FormatException("Prayer list item id is in an invalid format.", e);
			}
		}

		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid value;
			// Returns null instead of throwing when the id does not parse.
			return (GuidUtility.TryParse(id, out value)) ? new Guid?(value) : null;
		}

		public static PrayerListSyncItem MergeChanges(MergeTriple<PrayerListSyncItem> mergeTriple)
		{
			PrayerListSyncItem result = mergeTriple.Newer.Clone();
			result.Title = mergeTriple.MergeProperty(x => x.Title);
			result.GroupId = mergeTriple.MergeProperty(x => x.GroupId);
			// Each side's prayers are projected, ordered by key, into PrayerWithId pairs matched
			// by Id. The lambda receives a triple of matched pairs, keeps the original id and
			// merges the three prayers field by field through Prayer.MergeChanges. The merged
			// sequence is then rebuilt into a read-only dictionary.
			result.Prayers = mergeTriple.MergeCollection(x => (from y in x.Prayers.EmptyIfNull()
															   orderby y.Key
															   select new PrayerWithId()
															   {
																   Id = y.Key,
																   Prayer = y.Value
															   }), x => x.Id, triple =>
																			 new PrayerWithId[]
			{
				new PrayerWithId()
				{
					Id = triple.Original.Id,
					Prayer = Prayer.MergeChanges(new MergeTriple<Prayer>()
						{
							Original = triple.Original.Prayer,
							Older = triple.Older.Prayer,
							Newer = triple.Newer.Prayer
						})
				}
			}).ToDictionary(x => x.Id, x => x.Prayer).AsReadOnly();
			return result;
		}

		protected override void ValidateCore()
		{
			// The Id must parse as a Guid, and that is checked before the title. A title may be
			// empty but not null, and a null Prayers map is allowed.
			ConvertIdToGuid(Id);
			if (Title == null)
			{
				throw new SyncItemException("Prayer list title cannot be null.");
			}
			if (Title.Length > MaximumTitleLength)
			{
				throw new SyncItemException("Prayer list title length is greater than the maximum allowable title length of " + MaximumTitleLength + " characters.");
			}
			Prayers.EmptyIfNull().ForEach(x => x.Value.Validate());
		}

		/// <summary>
		/// Copy constructor for PrayerListSyncItem.
		/// </summary>
		/// <param name="source">The source item to copy from.</param>
		private PrayerListSyncItem(PrayerListSyncItem source) : base(source)
		{
			Title = source.Title;
			GroupId = source.GroupId; 
			// Each prayer is cloned into a new dictionary, so the copy shares no Prayer instances
			// with the source. A null source map becomes an empty one.
			Prayers = source.Prayers.EmptyIfNull().ToDictionary(x => x.Key, x => x.Value.Clone()).AsReadOnly();
		}
	}
}

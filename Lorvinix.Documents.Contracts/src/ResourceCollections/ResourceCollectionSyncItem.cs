/*
 * A synchronized definition of a resource collection: a title, included and excluded queries,
 * included and excluded resource IDs and collection GUIDs, and a parallel flag. Item IDs are GUIDs
 * written as lowercase text without dashes. ConvertGuidToId produces that form, and
 * TryConvertIdToGuid accepts only strings that round-trip to it exactly. Validation requires only
 * a title. Equivalence compares every field, and element order matters in the lists. Clone copies
 * fields shallowly, so the lists are shared.
 */
using Libronix.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.ResourceCollections
{
	public sealed class ResourceCollectionSyncItem : SyncItem, IHasTitle
	{
		public ResourceCollectionSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("includedQuery", NullValueHandling = NullValueHandling.Ignore)]
		public string IncludedQuery { get; set; }

		[JsonProperty("excludedQuery", NullValueHandling = NullValueHandling.Ignore)]
		public string ExcludedQuery { get; set; }

		[JsonProperty("includedResourceIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> IncludedResourceIds { get; set; }

		[JsonProperty("excludedResourceIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> ExcludedResourceIds { get; set; }

		[JsonProperty("includedCollectionIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<Guid> IncludedCollectionIds { get; set; }

		[JsonProperty("excludedCollectionIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<Guid> ExcludedCollectionIds { get; set; }

		[JsonProperty("isParallel", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(false)]
		public bool IsParallel { get; set; }

		public ResourceCollectionSyncItem Clone()
		{
			return (ResourceCollectionSyncItem)CloneCore();
		}

		public static string ServiceName = "ResourceCollections";

		public static string ConvertGuidToId(Guid guid)
		{
			return GuidUtility.ToLowerNoDashString(guid);
		}

		public static Guid ConvertIdToGuid(string id)
		{
			// This wraps the Try form and turns its null into a SyncItemException.
			var result = TryConvertIdToGuid(id);
			if (result == null)
				throw new SyncItemException("ID must be a GUID in the default format.");
			return result.Value;
		}

		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			// The round-trip comparison means text that parses but is not already lowercase and
			// dash-free yields null.
			if (!GuidUtility.TryParse(id, out guid))
				return null;
			if (id != GuidUtility.ToLowerNoDashString(guid))
				return null;
			return guid;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var value = other as ResourceCollectionSyncItem;
			// Because of the "as" cast, an item of another type gives false rather than an
			// exception. Each list is compared element by element in order.
			return value != null && value.Title == this.Title && value.IncludedQuery == this.IncludedQuery &&
				value.ExcludedQuery == this.ExcludedQuery && value.IncludedResourceIds.AreEqual(this.IncludedResourceIds) &&
				value.ExcludedResourceIds.AreEqual(this.ExcludedResourceIds) && value.IncludedCollectionIds.AreEqual(this.IncludedCollectionIds)
				&& value.ExcludedCollectionIds.AreEqual(this.ExcludedCollectionIds) && value.IsParallel == this.IsParallel;
		}

		protected override SyncItem CloneCore()
		{
			return new ResourceCollectionSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Only a null Title fails. Empty titles, null queries and null lists are all accepted.
			if (Title == null)
				throw new SyncItemException("Collection must have a title.");
		}

		private ResourceCollectionSyncItem(ResourceCollectionSyncItem source)
			: base(source)
		{
			this.Title = source.Title;
			this.IncludedQuery = source.IncludedQuery;
			this.ExcludedQuery = source.ExcludedQuery;
			// The collection references are shared with the source rather than duplicated.
			this.IncludedResourceIds = source.IncludedResourceIds;
			this.ExcludedResourceIds = source.ExcludedResourceIds;
			this.IncludedCollectionIds = source.IncludedCollectionIds;
			this.ExcludedCollectionIds = source.ExcludedCollectionIds;
			this.IsParallel = source.IsParallel;
		}
	}
}

/*
 * A passage list as a sync item: a title, a resource list and an ordered list of entries, each a
 * heading or a reference. MergeChanges starts from the newer copy, merges title and resource list
 * as single properties, and merges entries as a keyed collection through a private subclass that
 * gives each entry a key and position. The id helpers accept a Guid string only in the exact form
 * ConvertGuidToId produces.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Lorvinix.Documents.Contracts.ResourceLists;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PassageLists
{
	public sealed class PassageListSyncItem : SyncItem, IHasTitle
	#region Members

	{
		public const string ServiceName = "PassageLists";

		#region Construction

		public PassageListSyncItem()
		{
		}

		#endregion

		#region Public Properties and Methods

		/// <summary>
		/// The title of the Passage List document that the verse is in.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// A list of the resources used in the passage list article.
		/// </summary>
		[JsonProperty("resourceList", NullValueHandling = NullValueHandling.Ignore)]
		public ResourceList ResourceList { get; set; }

		/// <summary>
		/// A list of the verses that belong in the passage list.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<PassageListItem> Items { get; set; }

		#endregion

		#region PassageListItem Id creation helpers.

		public static readonly long DefaultRankGap = 1000000000;

		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToLowerNoDashString();
		}

		public static Guid ConvertIdToGuid(string id)
		{
			var guid = TryConvertIdToGuid(id);
			if (!guid.HasValue)
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid.Value;
		}

		/// <summary>
		/// Parsing alone is not enough: the parsed Guid is formatted again and must equal the
		/// input, so any other spelling of the same Guid yields null.
		/// </summary>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
				return null;
			return guid;
		}

		#endregion

		#region PassageListItemWithIndex sub-class

		private class PassageListItemWithIndex : PassageListItem, IHasEquivalence<PassageListItemWithIndex>
		{
			private int m_index;

			public PassageListItemWithIndex() { }

			public string Id
			{
				// A reference is its own key; a heading has none, so its key is the heading text
				// with its position, e.g. heading Intro at index 3 gives Intro-3. Moving a heading
				// therefore changes its key.
				get { return Reference ?? StringUtility.FormatInvariant("{0}-{1}", Head, m_index); }
			}

			public PassageListItem ToPassageListItem()
			{
				return new PassageListItem { Head = Head, Reference = Reference };
			}

			public bool IsEquivalentTo(PassageListItemWithIndex other)
			{
				return base.IsEquivalentTo(other) && m_index == other.m_index;
			}

			public static IEnumerable<PassageListItemWithIndex> CreateIndexes(IEnumerable<PassageListItem> items)
			{
				// The counter is captured by the lambda; materializing the result fixes each index
				// once, whereas a lazy sequence would number again on every enumeration. Numbering
				// starts at 0 in input order, and a null input gives an empty list.
				int index = 0;
				return EnumerableUtility.EmptyIfNull(items).Select(item => new PassageListItemWithIndex
				{
					Head = item.Head,
					Reference = item.Reference,
					m_index = index++
				}).ToReadOnlyCollection();
			}
		}

		#endregion

		#region Clone/MergeChanges/IsEquivalentTo/Validate

		public PassageListSyncItem Clone()
		{
			return (PassageListSyncItem)CloneCore();
		}

		public static PassageListSyncItem MergeChanges(MergeTriple<PassageListSyncItem> mergeTriple)
		{
			// Cloning the newer item keeps whatever else it carries; only the three content
			// properties are then replaced by merged values.
			var result = mergeTriple.Newer.Clone();
			result.Title = mergeTriple.MergeProperty(x => x.Title);
			result.ResourceList = mergeTriple.MergeProperty(x => x.ResourceList);
			// Entries are keyed by Id, and the resolver returns the Newer side of a key; the index
			// wrapper is then stripped so only Head and Reference remain.
			result.Items = mergeTriple.MergeCollection(
				x => PassageListItemWithIndex.CreateIndexes(x.Items),
				x => x.Id,
				x => new[] { x.Newer }).Select(x => x.ToPassageListItem()).ToReadOnlyCollection();
			return result;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var x = other as PassageListSyncItem;
			// A null resource list on this instance matches only a null resource list on the other.
			return x != null
					&& Title == x.Title
					&& (ResourceList == null ? x.ResourceList == null : ResourceList.IsEquivalentTo(x.ResourceList))
					&& Equivalence.SequenceEquivalent(Items, x.Items);
		}

		protected override SyncItem CloneCore()
		{
			return new PassageListSyncItem(this);
		}

		protected override void ValidateCore()
		{
			if (Title == null)
				throw new SyncItemException("Passage List must have a title");
			if (ResourceList == null)
				throw new SyncItemException("Passage List must have a resource list");
			ResourceList.Validate();
			// An empty list passes; only a missing list fails, and each entry must then pass its
			// own IsValid check.
			if (Items == null)
				throw new SyncItemException("Passage list must have an items element");
			if (Items.Any(passageItem => !passageItem.IsValid()))
				throw new SyncItemException("Passage list item must have only exclusively a reference or a head");
		}

		#endregion

		/// <summary>
		/// Clones the given sync item.
		/// </summary>
		/// <param name="source">The source to clone.</param>
		private PassageListSyncItem(PassageListSyncItem source)
			: base(source)
		{
			Title = source.Title;
			// A null resource list on the source stays null.
			ResourceList = source.ResourceList.IfNotNull(x => x.Clone());
			// ReadOnlyCollection wraps the source's list instead of copying it, so the entries
			// themselves are shared with the source.
			Items = new ReadOnlyCollection<PassageListItem>(source.Items);
		}

		#endregion
	}
}

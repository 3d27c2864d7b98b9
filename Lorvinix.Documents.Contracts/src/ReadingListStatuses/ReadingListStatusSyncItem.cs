using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Newtonsoft.Json;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
	public sealed class ReadingListStatusSyncItem : SyncItem
	{
		public ReadingListStatusSyncItem() { }

		#region Properties

		/// <summary>
		/// The title of the reading list.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// The author of the reading list.
		/// </summary>
		[JsonProperty("author", NullValueHandling = NullValueHandling.Ignore)]
		public string Author { get; set; }

		/// <summary>
		/// The path to a resource for the reading list, if applicable (e.g "63290478-585d-44a6-835a-113a3963c29c/Full.Text"). May be null.
		/// </summary>
		[JsonProperty("path", NullValueHandling = NullValueHandling.Ignore)]
		public string Path { get; set; }

		/// <summary>
		/// The overall reading list status. Must be one of Independent, Assigned, or Completed.
		/// </summary>
		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingListCompletionStatus Status { get; set; }

		/// <summary>
		/// The reading list items.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<string, ReadingListItem> Items { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Create a deep clone of this instance.
		/// </summary>
		/// <returns>A new deep clone of this instance.</returns>
		public new ReadingListStatusSyncItem Clone()
		{
			return (ReadingListStatusSyncItem)CloneCore();
		}

		/// <summary>
		/// Merges two item-level changes to the same reading list status.
		/// </summary>
		/// <param name="mergeTriple">The older change, the newer change, and the original value before the changes.</param>
		/// <returns>The merged result.</returns>
		public static ReadingListStatusSyncItem MergeChanges(MergeTriple<ReadingListStatusSyncItem> mergeTriple)
		{
			var mergedItem = mergeTriple.Newer.Clone();
			// Simple last-modified-date logic for the scalar properties
			mergedItem.Title = mergeTriple.MergeProperty(x => x.Title);
			mergedItem.Author = mergeTriple.MergeProperty(x => x.Author);
			mergedItem.Path = mergeTriple.MergeProperty(x => x.Path);
			mergedItem.Status = mergeTriple.MergeProperty(x => x.Status);

			var mergedItems = new Dictionary<string, ReadingListItem>();
			// The key set comes from MergeSet over the three copies, so a key removed on one
			// device is dropped or kept by that set logic, not by the branches below.
			foreach (var key in mergeTriple.MergeSet(x => x.Items.IfNotNull(y => y.Keys)))
			{
				// Older.Items and Newer.Items are read without a null check, unlike Original.Items
				// below.
				var older = mergeTriple.Older.Items.GetValueOrDefault(key);
				var newer = mergeTriple.Newer.Items.GetValueOrDefault(key);

				// A key present on only one side is taken whole from that side without a timestamp
				// comparison.
				if (older != null && newer == null)
					mergedItems.Add(key, older);
				else if (older == null && newer != null)
					mergedItems.Add(key, newer);
				else
				{
					// Both sides have the key here; a missing original entry becomes a blank item,
					// so the item merge compares both changes against unchecked with a default
					// date.
					mergedItems.Add(key, ReadingListItem.MergeChanges(new MergeTriple<ReadingListItem>
					{
						Original = mergeTriple.Original.Items.IfNotNull(x => x.GetValueOrDefault(key)) ?? new ReadingListItem(),
						Older = older,
						Newer = newer,
					}));
				}
			}

			// The merge always sets Items to a non-null dictionary, even when no keys survive, so
			// the result passes the Items check in ValidateCore.
			mergedItem.Items = mergedItems.AsReadOnly();

			return mergedItem;
		}
		#endregion

		#region Helper Methods

		public static string ServiceName = "ReadingListStatuses";

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var otherContainer = other as ReadingListStatusSyncItem;
			return otherContainer != null
				&& otherContainer.Title == Title
				&& otherContainer.Author == Author
				&& otherContainer.Path == Path
				&& otherContainer.Status == Status
				&& ((otherContainer.Items == null ? null : otherContainer.Items.OrderBy(x => x.Key, StringComparer.Ordinal))
					.AreEqual((Items == null ? null : Items.OrderBy(x => x.Key, StringComparer.Ordinal)),
					new GenericEqualityComparer<KeyValuePair<string, ReadingListItem>>((x, y) => x.Key == y.Key && Equivalence.AreEquivalent(x.Value, y.Value))));
		}
		protected override SyncItem CloneCore()
		{
			return new ReadingListStatusSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// An empty string passes each of these checks; only null is rejected.
			if (Title == null)
				throw new SyncItemException("Reading List title must not be null.");
			if (Author == null)
				throw new SyncItemException("Reading List author must not be null.");
			if (Path == null)
				throw new SyncItemException("Reading List path must not be null.");
			if (Items == null)
				throw new SyncItemException("Reading List items must not be null.");
		}

		private ReadingListStatusSyncItem(ReadingListStatusSyncItem source)
			: base(source)
		{
			Title = source.Title;
			Author = source.Author;
			Path = source.Path;
			Status = source.Status;
			// The Items dictionary is shared by reference, not copied; this is acceptable only as
			// long as the collection and its items are not mutated in place.
			Items = source.Items;
		}

		#endregion
	}
}

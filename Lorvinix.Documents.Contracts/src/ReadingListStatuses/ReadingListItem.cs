using System;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
	/// <summary>
	/// Contains status information for a reading list entry.
	/// </summary>
	public sealed class ReadingListItem : IHasEquivalence<ReadingListItem>
	{
		#region Constructors

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public ReadingListItem()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Is this reading entry checked as read? Default value: false
		/// </summary>
		[JsonProperty("checked", NullValueHandling = NullValueHandling.Ignore)]
		public bool Checked { get; set; }

		/// <summary>
		/// When was this entry last modified?
		/// </summary>
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		[JsonProperty("mod", NullValueHandling = NullValueHandling.Ignore)]
		public DateTimeOffset ModifiedDate { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Create a deep clone of this instance.
		/// </summary>
		/// <returns>A new deep clone of this instance.</returns>
		public ReadingListItem Clone()
		{
			return new ReadingListItem(this);
		}

		/// <summary>
		/// Merges two item-level changes to this entry.
		/// </summary>
		/// <param name="mergeTriple">The older change, the newer change, and the original value before the changes.</param>
		/// <returns>The merged result.</returns>
		public static ReadingListItem MergeChanges(MergeTriple<ReadingListItem> mergeTriple)
		{
			// Newer is the starting point, so any field added later and not merged below takes the
			// newer device's value.
			var mergedItem = mergeTriple.Newer.Clone();

			// Simple last-modified-date logic for the checked state (as a tuple)
			var finalChecked = mergeTriple.MergeProperty(x => Tuple.Create(x.Checked, x.ModifiedDate));
			mergedItem.Checked = finalChecked.Item1;
			mergedItem.ModifiedDate = finalChecked.Item2;

			return mergedItem;
		}

		/// <returns>
		/// True if this instance is exactly equivalent to the other instance. False otherwise.
		/// </returns>
		public bool IsEquivalentTo(ReadingListItem other)
		{
			// ModifiedDate is compared with DateTimeOffset equality, which compares the instant,
			// so the same moment written with different offsets still counts as equivalent.
			return other != null
				&& other.Checked == Checked
				&& other.ModifiedDate == ModifiedDate;
		}
		#endregion

		#region Helper Methods

		private ReadingListItem(ReadingListItem source)
		{
			Checked = source.Checked;
			ModifiedDate = source.ModifiedDate;
		}

		#endregion
	}
}

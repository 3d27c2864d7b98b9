using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.Documents.Contracts.Handouts
{
	/// <summary>
	/// Represents a handout.
	/// </summary>
	/// <remarks>This type is immutable.</remarks>
	public sealed class HandoutSyncItem : SyncItem
	{
		/// <summary>
		/// Gets the name of this service.
		/// </summary>
		public const string ServiceName = "Handouts";

		/// <summary>
		/// The default gap between ranks.
		/// </summary>
		public static readonly long DefaultRankGap = 1000000000;

		/// <summary>
		/// Initializes a new instance of the <see cref="HandoutSyncItem"/> class.
		/// </summary>
		public HandoutSyncItem()
		{
		}

		/// <summary>
		/// Gets or sets the title of the handout.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the xml content for the handout.
		/// </summary>
		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		/// <summary>
		/// Gets or sets the references in the handout.
		/// </summary>
		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> References { get; set; }

		/// <summary>
		/// Converts the GUID to an ID.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		/// <returns>An ID for a handout with the specified GUID.</returns>
		public static string ConvertGuidToId(Guid guid)
		{
			// IDs are the lowercase GUID with no dashes, which is a different format from the one
			// highlighting styles use.
			return guid.ToLowerNoDashString();
		}

		/// <summary>
		/// Converts the specified ID to a GUID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns>The GUID corresponding to the specified ID.</returns>
		/// <exception cref="SyncItemException"><paramref name="id"/> is not a legal handout ID.</exception>
		public static Guid ConvertIdToGuid(string id)
		{
			Guid? guid = TryConvertIdToGuid(id);
			if (guid == null)
				throw new SyncItemException("ID must be a GUID in the default format.");

			return guid.Value;
		}

		/// <summary>
		/// Converts the specified ID to a GUID, if possible.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns>The GUID corresponding to the specified ID; <see langword="null"/> if that ID is not a legal handout ID.</returns>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			// Only the exact lowercase no-dash form is accepted, so a dashed or uppercase GUID
			// returns null even though it parses.
			if (!GuidUtility.TryParse(id, out guid) || id != guid.ToLowerNoDashString())
				return null;

			return guid;
		}

		/// <summary>
		/// Returns a new handout with the same property values as this handout.
		/// </summary>
		/// <returns>A new handout with the same property values as this handout.</returns>
		public new HandoutSyncItem Clone()
		{
			return (HandoutSyncItem)CloneCore();
		}

		/// <summary>
		/// Merges changes from the specfied merge triple.
		/// </summary>
		/// <param name="mergeTriple">The merge triple.</param>
		/// <returns>The result of the merge.</returns>
		public static HandoutSyncItem MergeChanges(MergeTriple<HandoutSyncItem> mergeTriple)
		{
			var result = mergeTriple.Newer.Clone();
			result.Title = mergeTriple.MergeProperty(x => x.Title);
			result.Xml = mergeTriple.MergeProperty(x => x.Xml);
			// References are compared by their elements rather than by reference, so two equal
			// lists do not count as a conflicting change.
			result.References = mergeTriple.MergeProperty(x => x.References, ObjectUtility.CreateEqualityComparer<ReadOnlyCollection<string>>(EnumerableUtility.AreEqual));
			return result;
		}

		/// <summary>
		/// Determines whether the specified item is equivalent to this item.
		/// </summary>
		/// <param name="other">The other item.</param>
		/// <returns><see langword="true"/> if the specified item is equivalent to this item; otherwise, <see langword="false"/>.</returns>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var theOther = other as HandoutSyncItem;
			return theOther != null &&
				Title == theOther.Title &&
				Xml == theOther.Xml &&
				theOther.References.AreEqual(References);
		}

		/// <summary>
		/// Clones this item.
		/// </summary>
		/// <returns>The clone.</returns>
		protected override SyncItem CloneCore()
		{
			return new HandoutSyncItem(this);
		}

		/// <summary>
		/// Validates this item.
		/// </summary>
		/// <exception cref="SyncItemException">This item is not valid.</exception>
		protected override void ValidateCore()
		{
			// An empty title is allowed, but the XML content must be non-empty.
			if (Title == null)
				throw new SyncItemException("Handout must have a title");

			if (Xml.IsNullOrEmpty())
				throw new SyncItemException("Handout must have an xml content");

			// This reads References without a null check, so References must be set before
			// validation.
			if (References.Any(item => item == null))
				throw new SyncItemException("Handout cannot have empty reference");
		}

		private HandoutSyncItem(HandoutSyncItem source) : base(source)
		{
			Title = source.Title;
			Xml = source.Xml;
			// The reference collection is shared with the source rather than copied, which depends
			// on the collection being read-only.
			References = source.References;
		}
	}
}

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Lorvinix.Documents.Contracts.ItemRevisions;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Bibliography
{
	/// <summary>
	/// Synced Bibliography document; ids are lowercase no-dash guids as in Clippings.
	/// </summary>
	public class BibliographySyncItem :
		JsonPatchableSyncItem<BibliographySyncItem>,
		IHasTitle
	{
		public BibliographySyncItem()
		{
		}

		public static readonly int MaxTitleLength = 256;
		public static readonly int MaxCitationFormatLength = 100;
		public static readonly string ServiceName = "Bibliography";

		/// <summary>
		/// Title of the bibliography document. Required unless the item is a patch.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title{ get; set; }

		/// <summary>
		/// Optional format used for displaying bibliography entries in non verse-based contexts. 
		/// If an item doesn't have a <seealso cref="BibliographyItemRevisionData.CitationFields"/> or it doesn't provide values
		/// for all of the fields in the format, then the user should fall back to a default formatting.
		/// Horizontal text alignment can be set with HTML div tags. i.e. &lt;div align="left|center|right"&gt;
		/// </summary>
		[JsonProperty("citationFormat", NullValueHandling = NullValueHandling.Ignore)]
		public string CitationFormat{ get; set; }

		/// <summary>
		/// The bibliography items contained in this bibliography document.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ItemRevisionId> Items{ get; set; }

		/// <summary>
		/// The list of references to required resources in the document such as images.
		/// </summary>
		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> References{ get; set; }

		/// <summary>
		/// Converts item id to guid.
		/// </summary>
		/// <param name="itemId">Bibliography document id to convert.</param>
		/// <returns>Item bibliography guid.</returns>
		/// <exception cref="FormatException">Bibliography document id is in an invalid format.</exception>
		public static Guid ConvertIdToGuid(string itemId)
		{
			Guid? value = TryConvertIdToGuid(itemId);
			if (!value.HasValue)
			{
				// Thrown for null, non-guid or non-canonical ids, including dashed or uppercase
				// forms.
				throw new FormatException("Bibliography item id is in an invalid format.");
			}

			return value.Value;
		}

		/// <summary>
		/// Converts item guid to the item id format expected by the server.
		/// </summary>
		public static string ConvertGuidToId(Guid itemGuid)
		{
			return GuidUtility.ToLowerNoDashString(itemGuid);
		}

		/// <summary>
		/// If the Id is in the format of a guid that is also round-trip-able, convert the Id to a GUID and return it. Otherwise return 'null'.
		/// </summary>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			// The comparison rejects guids in any form other than lowercase with no dashes.
			if (!GuidUtility.TryParse(id, out guid)
				|| id != GuidUtility.ToLowerNoDashString(guid))
			{
				return null;
			}
			return guid;
		}

		/// <summary>
		/// Returns the ID to be used for the item on the sync service.
		/// </summary>
		public static string ConvertIdToString(Guid id)
		{
			return GuidUtility.ToLowerNoDashString(id);
		}

		/// <summary>
		/// Deep clone of this instance.
		/// </summary>
		/// <returns>Deep clone.</returns>
		public BibliographySyncItem Clone()
		{
			return (BibliographySyncItem)CloneCore();
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			BibliographySyncItem bibliographyItem = other as BibliographySyncItem;
			return
				bibliographyItem != null &&
				bibliographyItem.Title == Title &&
				bibliographyItem.CitationFormat == CitationFormat &&
				bibliographyItem.Items.AreEqual(Items, ItemRevisionId.EquivalenceComparer) &&
				bibliographyItem.References.AreEqual(References);
		}

		protected override SyncItem CloneCore()
		{
			return new BibliographySyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Patches skip every check, including title and length limits.
			if (IsPatch())
			{
				return;
			}

			// Whitespace-only titles are rejected as well as null, unlike Clippings.
			if (Title.IsNullOrWhiteSpace())
			{
				throw new SyncItemException("title must not be null or only whitespace.");
			}
			else if (Title.Length > MaxTitleLength)
			{
				throw new SyncItemException(StringUtility.FormatInvariant("title cannot exceed {0} characters in length.", MaxTitleLength));
			}
			else if (CitationFormat != null && CitationFormat.Length > MaxCitationFormatLength)
			{
				throw new SyncItemException(StringUtility.FormatInvariant("citationFormat cannot exceed {0} characters in length.", MaxCitationFormatLength));
			}
		}

		private BibliographySyncItem(BibliographySyncItem source)
			: base(source)
		{
			Title = source.Title;
			CitationFormat = source.CitationFormat;
			// Items are cloned per element and References copied into a new collection, so the
			// clone shares no list with its source.
			Items = source.Items.IfNotNull(x => x.Select(y => y.Clone()).ToReadOnlyCollection());
			References = source.References.IfNotNull(x => x.ToReadOnlyCollection());
		}
	}
}

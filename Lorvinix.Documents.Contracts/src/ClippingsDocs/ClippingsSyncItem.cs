using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	/// <summary>
	/// Synced Clippings document. Its Id must be a 32-character lowercase guid with no dashes, or
	/// validation fails.
	/// </summary>
	public sealed class ClippingsSyncItem :
		JsonPatchableSyncItem<ClippingsSyncItem>,
		IHasTitle
	{
		public ClippingsSyncItem()
		{
		}

		public const string ServiceName = "Clippings";

		/// <summary>
		/// Required.
		/// </summary>		
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title{ get; set; }

		/// <summary>
		/// The items contained in the Clippings.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ClippingsItemRevisionId> Items{ get; set; }

		/// <summary>
		/// The list of references to required resources in the document such as images.
		/// </summary>
		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> References{ get; set; }

		/// <summary>
		/// Deep clone of this instance.
		/// </summary>
		/// <returns>Deep clone.</returns>
		public ClippingsSyncItem Clone()
		{
			// CloneCore always builds a new ClippingsSyncItem, so this cast cannot fail.
			return (ClippingsSyncItem)CloneCore();
		}

		/// <summary>
		/// Converts item guid to the item id format expected by the server.
		/// </summary>
		public static string ConvertGuidToId(Guid guid)
		{
			// Lowercase with no dashes is the only form TryConvertIdToGuid accepts back.
			return GuidUtility.ToLowerNoDashString(guid);
		}

		/// <summary>
		/// Converts item id to guid.
		/// </summary>
		/// <param name="documentId">Clippings document id to convert.</param>
		/// <exception cref="FormatException">Clippings document id is in an invalid format.</exception>
		/// <returns>Item clippings guid.</returns>
		public static Guid ConvertIdToGuid(string documentId)
		{
			Guid? value = TryConvertIdToGuid(documentId);
			if (!value.HasValue)
			{
				// Thrown for null, non-guid, or guid text in any other casing or layout.
				throw new FormatException("Clippings item id is in an invalid format.");
			}

			return value.Value;
		}

		/// <summary>
		/// If the Id is of the correct format and if the guid is round-trip-able, 
		/// convert the Id to a GUID and return the GUID.  Otherwise return 'null'.
		/// </summary>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			// Parsing alone is not enough: an uppercase or dashed guid parses, but fails this
			// comparison, so each guid has exactly one accepted id.
			if (!GuidUtility.TryParse(id, out guid)
				|| id != GuidUtility.ToLowerNoDashString(guid))
			{
				return null;
			}
			return guid;
		}

		/// <summary>
		/// Converts a guid to a string value usable as an ID.
		/// </summary>
		public static string ConvertIdToString(Guid id)
		{
			return GuidUtility.ToLowerNoDashString(id);
		}

		public override void ClearContent()
		{
			// Title is left as it is; only the content collections are cleared.
			Items = null;
			References = null;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			// Base equivalence runs first, so a mismatch there short-circuits the field checks.
			if (!base.IsEquivalentToCore(other))
			{
				return false;
			}

			ClippingsSyncItem clippingsItem = other as ClippingsSyncItem;
			return
				clippingsItem != null &&
				clippingsItem.Title == Title &&
				clippingsItem.ModifiedDate == ModifiedDate &&
				clippingsItem.Items.AreEqual(Items, Equivalence.GetEqualityComparer<ClippingsItemRevisionId>()) &&
				clippingsItem.References.AreEqual(References, ObjectUtility.CreateEqualityComparer<string>((first, second) => first.IfNotNull(x => x.ToCharArray()).AreEqual(second.IfNotNull(x => x.ToCharArray()))));
		}

		protected override SyncItem CloneCore()
		{
			return new ClippingsSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Throws FormatException for a malformed Id before the round-trip comparison is
			// reached.
			if (ConvertIdToString(ConvertIdToGuid(Id)) != Id)
			{
				throw new SyncItemException("Id does not round-trip.");
			}

			// A patch may leave Title unset; a full document must carry one.
			if (!IsPatch())
			{
				if (Title == null)
				{
					throw new SyncItemException("Title must not be null");
				}
			}
		}

		private ClippingsSyncItem(ClippingsSyncItem source) : base(source)
		{
			Title = source.Title;
			ModifiedDate = source.ModifiedDate;
			// Items are deep-cloned per entry; a null list stays null.
			Items = source.Items.IfNotNull(x => x.Select(r => r.Clone()).ToList().AsReadOnly());
			// References is shared with the source, not copied.
			References = source.References;
		}
	}
}

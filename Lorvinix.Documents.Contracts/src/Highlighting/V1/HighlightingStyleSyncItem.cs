using System;
using Newtonsoft.Json;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.Highlighting.V1
{
	/// <summary>
	/// Represents a highlight style.
	/// </summary>
	/// <remarks>This type is immutable.</remarks>
	public sealed class HighlightingStyleSyncItem : SyncItem
	{
		/// <summary>
		/// Gets the maximum title length.
		/// </summary>
		public static readonly int MaximumTitleLength = 256;

		/// <summary>
		/// Gets the maximum palette length.
		/// </summary>
		public static readonly int MaximumPaletteLength = 175;

		/// <summary>
		/// Gets or sets the name of the highlight style.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the name of the palette to which the highlight style belongs.
		/// </summary>
		[JsonProperty("palette", NullValueHandling = NullValueHandling.Ignore)]
		public string Palette { get; set; }

		/// <summary>
		/// Gets any additional formatting stored with the highlight.
		/// </summary>
		[JsonProperty("format", NullValueHandling = NullValueHandling.Ignore)]
		public string Format { get; set; }

		/// <summary>
		/// Gets the date and time the style was imported.
		/// </summary>
		/// <remarks>If the style was not imported, this property is <see langword="null"/>.</remarks>
		[JsonProperty("importDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
		public DateTime? ImportDate { get; set; }

		/// <summary>
		/// Gets the name of this service.
		/// </summary>
		public const string ServiceName = "HighlightingStyles";

		/// <summary>
		/// Initializes a new instance of the <see cref="HighlightingStyleSyncItem"/> class.
		/// </summary>
		public HighlightingStyleSyncItem()
		{
		}

		/// <summary>
		/// The base constructor copies the shared sync state, and this constructor copies only the
		/// fields declared here.
		/// </summary>
		private HighlightingStyleSyncItem(HighlightingStyleSyncItem item)
			: base(item)
		{
			Title = item.Title;
			Palette = item.Palette;
			Format = item.Format;
			ImportDate = item.ImportDate;
		}

		/// <summary>
		/// Returns a new highlighting style item with the same property values as this item.
		/// </summary>
		/// <returns>A new highlighting style item with the same property values as this item.</returns>
		public new HighlightingStyleSyncItem Clone()
		{
			return (HighlightingStyleSyncItem) CloneCore();
		}

		/// <summary>
		/// Converts the specified GUID into an ID.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		/// <returns>An ID for a highlighting style with the specified GUID.</returns>
		public static string ConvertIdToString(Guid guid)
		{
			return guid.ToString();
		}

		/// <summary>
		/// Converts the specified ID to a GUID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns>The GUID corresponding to the specified ID.</returns>
		/// <exception cref="SyncItemException"><paramref name="id"/> is not a legal highlighting style ID.</exception>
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
		/// <returns>The GUID corresponding to the specified ID; <see langword="null"/> if that ID is not a legal highlighting style ID.</returns>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			// The round-trip check accepts only the exact string that guid.ToString() produces, so
			// an ID that parses but has a different case or layout is rejected.
			return GuidUtility.TryParse(id, out guid) && id == ConvertIdToString(guid) ? guid : (Guid?) null;
		}

		/// <summary>
		/// Merges changes from the specfied merge triple.
		/// </summary>
		/// <param name="mergeTriple">The merge triple.</param>
		/// <returns>The result of the merge.</returns>
		public static HighlightingStyleSyncItem MergeChanges(MergeTriple<HighlightingStyleSyncItem> mergeTriple)
		{
			// Starting from Newer keeps the base sync state of the newer item, and each content
			// property is then merged on its own.
			var result = mergeTriple.Newer.Clone();
			// Title and Palette are merged as one unit, so concurrent edits to them are never
			// mixed into a pair that no single side wrote.
			var titles = mergeTriple.MergeProperty(x => new { x.Title, x.Palette });
			result.Title = titles.Title;
			result.Palette = titles.Palette;
			result.Format = mergeTriple.MergeProperty(x => x.Format);
			result.ImportDate = mergeTriple.MergeProperty(x => x.ImportDate);
			return result;
		}

		/// <summary>
		/// Determines whether the specified item is equivalent to this item.
		/// </summary>
		/// <param name="other">The other item.</param>
		/// <returns><see langword="true"/> if the specified item is equivalent to this item; otherwise, <see langword="false"/>.</returns>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var theOther = other as HighlightingStyleSyncItem;
			return theOther != null &&
				theOther.Title == Title &&
				theOther.Format == Format &&
				theOther.Palette == Palette &&
				theOther.ImportDate == ImportDate;
		}

		/// <summary>
		/// Clones this item.
		/// </summary>
		/// <returns>The clone.</returns>
		protected override SyncItem CloneCore()
		{
			return new HighlightingStyleSyncItem(this);
		}

		/// <summary>
		/// Validates this item.
		/// </summary>
		/// <exception cref="SyncItemException">This item is not valid.</exception>
		protected override void ValidateCore()
		{
			// The conversion throws SyncItemException for an ID that is not in canonical form, so
			// its return value is not needed.
			ConvertIdToGuid(Id);

			if (Title.IsNullOrEmpty())
				throw new SyncItemException("Title cannot be null or empty.");
			if (Palette.IsNullOrEmpty())
				throw new SyncItemException("Palette cannot be null or empty.");
			// Format may be empty, unlike Title and Palette, but it must not be null.
			if (Format == null)
				throw new SyncItemException("Format cannot be null.");
			// The length limits are checked only after the null checks, which makes the Length
			// calls safe.
			if (Title.Length > MaximumTitleLength)
				throw new SyncItemException("Title cannot be longer than {0}.".FormatInvariant(MaximumTitleLength));
			if (Palette.Length > MaximumPaletteLength)
				throw new SyncItemException("Palette cannot be longer than {0}.".FormatInvariant(MaximumPaletteLength));
		}
	}
}

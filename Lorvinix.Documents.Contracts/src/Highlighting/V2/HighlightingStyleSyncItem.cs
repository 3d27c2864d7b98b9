/*
 * A synced highlighting style record that holds a title, palette, format, optional import date,
 * label template and free-form extra JSON, serialized under short lowercase names with null
 * members left out. Copies go through the private copy constructor, reached via Clone and
 * CloneCore. MergeChanges starts from the newer side of a MergeTriple and overwrites the merged
 * properties. ValidateCore checks the Id and the required fields. An Id is accepted only if it
 * round-trips through Guid.ToString: TryConvertIdToGuid checks this and returns null on failure,
 * and ConvertIdToGuid throws instead.
 */
namespace Lorvinix.Documents.Contracts.Highlighting.V2
{
    using Libronix.Utility;
    using Libronix.Utility.Json;
    using Libronix.Utility.Json.Converters;
    using Lorvinix.Sync;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Runtime.CompilerServices;

    public sealed class HighlightingStyleSyncItem : SyncItem
    {
        /// <summary>
        /// ValidateCore reads these limits: 0xaf is 175 palette characters and 0x100 is 256 title
        /// characters, and a value of exactly the limit passes.
        /// </summary>
        public static readonly int MaximumPaletteLength = 0xaf;
        public static readonly int MaximumTitleLength = 0x100;
        public const string ServiceName = "HighlightingStyles";

        public HighlightingStyleSyncItem()
        {
        }

        [JsonProperty("extra", NullValueHandling=NullValueHandling.Ignore)]
        public JObject Extra { get; set; }

        [JsonProperty("format", NullValueHandling=NullValueHandling.Ignore)]
        public string Format { get; set; }

        [JsonProperty("importDate", NullValueHandling=NullValueHandling.Ignore), JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
        public DateTime? ImportDate { get; set; }

        [JsonProperty("label", NullValueHandling=NullValueHandling.Ignore)]
        public LabelTemplateData Label { get; set; }

        [JsonProperty("palette", NullValueHandling=NullValueHandling.Ignore)]
        public string Palette { get; set; }

        [JsonProperty("title", NullValueHandling=NullValueHandling.Ignore)]
        public string Title { get; set; }

        private HighlightingStyleSyncItem(HighlightingStyleSyncItem item) : base(item)
        {
            this.Title = item.Title;
            this.Palette = item.Palette;
            this.Format = item.Format;
            this.ImportDate = item.ImportDate;
            // Label and Extra are mutable objects, so they are cloned and edits to the copy do not
            // reach the source. The strings and the nullable date are shared as they are.
            this.Label = (item.Label == null) ? null : item.Label.Clone();
            this.Extra = item.Extra.Clone<JObject>();
        }

        public HighlightingStyleSyncItem Clone()
        {
            return (HighlightingStyleSyncItem) this.CloneCore();
        }

        /// <summary>
        /// Guid.ToString with no format gives the lowercase hyphenated form, which is the only Id
        /// form TryConvertIdToGuid accepts.
        /// </summary>
        public static string ConvertIdToString(Guid guid)
        {
            return guid.ToString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            Guid? parsedGuid = TryConvertIdToGuid(id);
            if (!parsedGuid.HasValue)
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }
            return parsedGuid.Value;
        }

        protected override SyncItem CloneCore()
        {
            return new HighlightingStyleSyncItem(this);
        }

        /// <summary>
        /// The result starts as a clone of Newer, so Extra, which is not merged here, keeps Newer's
        /// value. Title and Palette are merged as one projected pair, so the two are resolved
        /// together rather than each on its own.
        /// </summary>
        public static HighlightingStyleSyncItem MergeChanges(MergeTriple<HighlightingStyleSyncItem> mergeTriple)
        {
            HighlightingStyleSyncItem item = mergeTriple.Newer.Clone();
            var titleAndPalette = mergeTriple.MergeProperty(x => new { x.Title, x.Palette });
            item.Title = titleAndPalette.Title;
            item.Palette = titleAndPalette.Palette;
            item.Format = mergeTriple.MergeProperty<string>(x => x.Format);
            item.ImportDate = mergeTriple.MergeProperty<DateTime?>(x => x.ImportDate);
            item.Label = mergeTriple.MergeProperty<LabelTemplateData>(x => x.Label);
            return item;
        }

        /// <summary>
        /// Two items are equivalent only when all six properties match: strings ordinally, Label
        /// through Equivalence.AreEquivalent, Extra by JToken.DeepEquals, and the dates by nullable
        /// equality.
        /// </summary>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            HighlightingStyleSyncItem item = other as HighlightingStyleSyncItem;
            return (((((item != null) && (item.Title == this.Title)) && (item.Format == this.Format)) && ((item.Palette == this.Palette) && Equivalence.AreEquivalent(item.Label, this.Label))) && JToken.DeepEquals(item.Extra, this.Extra) && (item.ImportDate == this.ImportDate));
        }

        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid guid;
            // Parsing alone is not enough, because the id must also equal ConvertIdToString of the
            // parsed value. An uppercase GUID, or one in braces or without hyphens, is rejected
            // even if GuidUtility.TryParse reads it.
            return (!GuidUtility.TryParse(id, out guid) || (id != ConvertIdToString(guid))) ? null : new Guid?(guid);
        }

        /// <summary>
        /// The Id check runs first, and Title and Palette are checked for null or empty before
        /// their Length is read. Format must be non-null but may be empty.
        /// </summary>
        protected override void ValidateCore()
        {
            ConvertIdToGuid(base.Id);
            if (this.Title.IsNullOrEmpty())
            {
                throw new SyncItemException("Title cannot be null or empty.");
            }
            if (this.Palette.IsNullOrEmpty())
            {
                throw new SyncItemException("Palette cannot be null or empty.");
            }
            if (this.Format == null)
            {
                throw new SyncItemException("Format cannot be null.");
            }
            if (this.Title.Length > MaximumTitleLength)
            {
                throw new SyncItemException(StringUtility.FormatInvariant("Title cannot be longer than {0}.", new object[] { MaximumTitleLength }));
            }
            if (this.Palette.Length > MaximumPaletteLength)
            {
                throw new SyncItemException(StringUtility.FormatInvariant("Palette cannot be longer than {0}.", new object[] { MaximumPaletteLength }));
            }
        }
    }
}

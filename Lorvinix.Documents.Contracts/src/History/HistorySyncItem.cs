/*
 * A synced history entry holding a title, subtitle, bookmark and optional parent id. Clone copies
 * all four through the private copy constructor. IsEquivalentToCore compares them ordinally.
 * ValidateCore requires the first three and caps the bookmark length. Ids use the lowercase
 * 32-digit form with no dashes: ConvertGuidToId produces it, and TryConvertIdToGuid accepts only
 * it.
 */
namespace Lorvinix.Documents.Contracts.History
{
    using Libronix.Utility;
    using Lorvinix.Sync;
    using Newtonsoft.Json;
    using System;
    using System.Runtime.CompilerServices;

    public sealed class HistorySyncItem : SyncItem
    {
        public const string ServiceName = "History";

        public HistorySyncItem()
        {
        }

        [JsonProperty("bookmark", NullValueHandling=NullValueHandling.Ignore)]
        public string Bookmark { get; set; }

        [JsonProperty("parentId", NullValueHandling=NullValueHandling.Ignore)]
        public string ParentId { get; set; }

        [JsonProperty("subtitle", NullValueHandling=NullValueHandling.Ignore)]
        public string Subtitle { get; set; }

        [JsonProperty("title", NullValueHandling=NullValueHandling.Ignore)]
        public string Title { get; set; }

        private HistorySyncItem(HistorySyncItem source) : base(source)
        {
            this.Title = source.Title;
            this.Subtitle = source.Subtitle;
            this.Bookmark = source.Bookmark;
            this.ParentId = source.ParentId;
        }

        public HistorySyncItem Clone()
        {
            return (HistorySyncItem) this.CloneCore();
        }

        protected override SyncItem CloneCore()
        {
            return new HistorySyncItem(this);
        }

        /// <summary>
        /// This uses the lowercase form with no dashes, not Guid.ToString's hyphenated form.
        /// </summary>
        public static string ConvertGuidToId(Guid guid)
        {
            return guid.ToLowerNoDashString();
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

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            HistorySyncItem item = other as HistorySyncItem;
            return ((((item != null) && (this.Title == item.Title)) && ((this.Subtitle == item.Subtitle) && (this.Bookmark == item.Bookmark))) && (this.ParentId == item.ParentId));
        }

        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid guid;
            // The round-trip comparison means that only the exact output of ConvertGuidToId is
            // accepted. Hyphenated or uppercase spellings return null even if GuidUtility.TryParse
            // reads them.
            return (!GuidUtility.TryParse(id, out guid) || (id != ConvertGuidToId(guid))) ? null : new Guid?(guid);
        }

        /// <summary>
        /// Title, subtitle and bookmark must be non-null but may be empty.
        /// </summary>
        protected override void ValidateCore()
        {
            if (this.Title == null)
            {
                throw new SyncItemException("History must have a title");
            }
            if (this.Subtitle == null)
            {
                throw new SyncItemException("History must have a subtitle");
            }
            if (this.Bookmark == null)
            {
                throw new SyncItemException("History must have a bookmark");
            }
            // 0x3e8 is 1000, so a 1000-character bookmark passes and a 1001-character one throws.
            if (this.Bookmark.Length > MaxBookmarkSize)
            {
                throw new SyncItemException(StringUtility.FormatInvariant("Bookmark must be less than {0} characters", new object[] { MaxBookmarkSize }));
            }
            // ParentId is optional, but when present it must satisfy SyncUtility.IsLegalId.
            if ((this.ParentId != null) && !SyncUtility.IsLegalId(this.ParentId))
            {
                throw new SyncItemException("Invalid parent id");
            }
        }

        public static readonly long DefaultRankGap = 1000000000L;
        public static readonly int MaxBookmarkSize = 0x3e8;
        public static readonly int MaxSubtitleSize = 0x3e8;
        public static readonly int MaxTitleSize = 0x3e8;
    }
}

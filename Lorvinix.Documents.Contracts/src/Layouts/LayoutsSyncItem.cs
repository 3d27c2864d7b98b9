/*
 * Sync item for a layout, made of a title, a creation date and an XML body, keyed by an Id that
 * must be a GUID spelled exactly as ConvertGuidToId spells it. Validation parses the Id and
 * requires the other three fields. Cloning copies those fields on top of the base copy.
 * MergeChanges builds the merged item from a merge triple, starting with the newer side.
 */
using System;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Layouts
{
    public sealed class LayoutsSyncItem : SyncItem
    {
        public const string ServiceName = "Layouts";

        public LayoutsSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset? CreatedDate { get; set; }

        [JsonProperty("thumbnail", NullValueHandling = NullValueHandling.Ignore)]
        public byte[] Thumbnail
        {
            get { return new byte[0]; }
            set { }
        }

        [JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
        public string Xml { get; set; }

        public LayoutsSyncItem Clone()
        {
            return (LayoutsSyncItem) CloneCore();
        }

        public static string ConvertGuidToId(Guid guid)
        {
            return GuidUtility.ToLowerNoDashString(guid);
        }

        /// <summary>
        /// Parsing alone would accept other spellings of the same GUID, so the id must also equal
        /// ConvertGuidToId of the parsed value. Anything else throws SyncItemException.
        /// </summary>
        public static Guid ConvertIdToGuid(string id)
        {
            Guid guid;
            if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }

            return guid;
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var item = other as LayoutsSyncItem;
            // Only Title, Xml and CreatedDate are compared; Thumbnail plays no part in
            // equivalence.
            return item != null && item.Title == Title && item.Xml == Xml && item.CreatedDate == CreatedDate;
        }

        protected override SyncItem CloneCore()
        {
            return new LayoutsSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // This call is made only for its exception; the returned GUID is not used.
            ConvertIdToGuid(Id);

            // Title must be non-empty, whereas Xml may be an empty string as long as it isn't
            // null.
            if (StringUtility.IsNullOrEmpty(Title))
            {
                throw new SyncItemException("Title cannot be null or empty.");
            }

            if (!CreatedDate.HasValue)
            {
                throw new SyncItemException("Created date must not be null.");
            }

            if (Xml == null)
            {
                throw new SyncItemException("Xml cannot be null.");
            }
        }

        private LayoutsSyncItem(LayoutsSyncItem item)
            : base(item)
        {
            Title = item.Title;
            Xml = item.Xml;
            CreatedDate = item.CreatedDate;
        }

        public static LayoutsSyncItem MergeChanges(MergeTriple<LayoutsSyncItem> mergeTriple)
        {
            // Starting from a clone of Newer means every field not merged below keeps the newer
            // side's value.
            LayoutsSyncItem merged = mergeTriple.Newer.Clone();
            merged.Title = mergeTriple.MergeProperty(x => x.Title);
            // CreatedDate and Xml are merged as a single anonymous value, and anonymous types
            // compare by value across all their members. The pair is therefore resolved together
            // rather than one field at a time.
            var datePlusXml = mergeTriple.MergeProperty(x => new { x.CreatedDate, x.Xml });
            merged.CreatedDate = datePlusXml.CreatedDate;
            merged.Xml = datePlusXml.Xml;
            return merged;
        }
    }
}

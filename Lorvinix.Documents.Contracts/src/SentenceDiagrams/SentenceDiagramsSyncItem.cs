/*
 * Sync record for one sentence diagram: a title and its XML, keyed by an id that must be a GUID in
 * one exact spelling. The id helpers convert between GUID and that spelling, ValidateCore uses
 * them to reject any other id, and MergeChanges resolves concurrent edits property by property.
 */
using System;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.SentenceDiagrams
{
    public sealed class SentenceDiagramsSyncItem : SyncItem, IHasTitle
    {
        public const string ServiceName = "SentenceDiagrams";

        public SentenceDiagramsSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
        public string Xml { get; set; }

        public static string ConvertGuidToId(Guid guid)
        {
            return guid.ToLowerNoDashString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            var guid = TryConvertIdToGuid(id);
            // Throwing form of TryConvertIdToGuid, for callers where an invalid id must stop the
            // operation.
            if (!guid.HasValue)
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }

            return guid.Value;
        }

        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid guid;
            // Parsing alone is not enough: the id must also equal ToLowerNoDashString of the
            // parsed GUID, so any other spelling that parses yields null and accepted ids
            // round-trip through ConvertGuidToId.
            if (!GuidUtility.TryParse(id, out guid) || id != guid.ToLowerNoDashString())
            {
                return null;
            }

            return guid;
        }

        public SentenceDiagramsSyncItem Clone()
        {
            return (SentenceDiagramsSyncItem) CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var result = other as SentenceDiagramsSyncItem;

            return result != null &&
                   Title == result.Title &&
                   Xml == result.Xml;
        }

        protected override SyncItem CloneCore()
        {
            return new SentenceDiagramsSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // validate that the ID is a real GUID by calling below method
            ConvertIdToGuid(Id);
            
            // The id check comes first, so a bad id is reported even when title and XML are also
            // missing.
            if(Title.IsNullOrEmpty())
            {
                throw new SyncItemException("Title must not be null or empty");
            }

            if (Xml.IsNullOrEmpty())
            {
                throw new SyncItemException("Xml must not be null or empty");
            }
        }

        private SentenceDiagramsSyncItem(SentenceDiagramsSyncItem item)
            : base(item)
        {
            Title = item.Title;
            Xml = item.Xml;
        }

        public static SentenceDiagramsSyncItem MergeChanges(MergeTriple<SentenceDiagramsSyncItem> mergeTriple)
        {
            // Starting from a clone of Newer means anything not merged below comes from the newer
            // item.
            var result = mergeTriple.Newer.Clone();

            result.Title = mergeTriple.MergeProperty(x => x.Title);
            result.Xml= mergeTriple.MergeProperty(x => x.Xml);

            return result;
        }
    }
}

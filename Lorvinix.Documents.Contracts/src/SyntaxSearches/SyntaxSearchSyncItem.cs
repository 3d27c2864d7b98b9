/*
 * Defines the sync record for a saved syntax search: a title and an XML body, serialized to JSON
 * under "title" and "xml" with nulls written out. Static helpers turn a Guid into its
 * ToLowerNoDashString id text and back, and they reject any id that does not round-trip exactly.
 * The SyncItem base drives cloning, equivalence and validation through the Core overrides, which
 * here cover only Title and Xml.
 */
using System;
using Libronix.Utility;
using Libronix.Utility.Json;
using Libronix.Utility.Serialization;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.SyntaxSearches
{
    public sealed class SyntaxSearchSyncItem : SyncItem, IHasTitle
    {
        public const string ServiceName = "SyntaxSearches";

        public SyntaxSearchSyncItem()
        {
        }

        // 
        // Migration Notes
        // 
        // 1. The rank of the first item will be (positionIndex+1) * DefaultRankGap
        //      where positionIndex is zero-based and denotes the item's position
        //      among its siblings. For example, the first sibling has position
        //      index 0, the third sibling has position index 2.
        // 
        public static readonly long DefaultRankGap = 1000000000;

        [JsonProperty("title", NullValueHandling = NullValueHandling.Include)]
        public string Title { get; set; }

        [JsonProperty("xml", NullValueHandling = NullValueHandling.Include)]
        public string Xml { get; set; }

        public static string ConvertGuidToId(Guid guid)
        {
            return guid.ToLowerNoDashString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            var guid = TryConvertIdToGuid(id);
            if (guid == null)
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }

            return guid.Value;
        }

        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid guid;

            // The round-trip test makes parsing strict: GuidUtility.TryParse may accept other
            // spellings, but only text identical to ToLowerNoDashString of the parsed guid passes,
            // so each guid has exactly one accepted id.
            if (!GuidUtility.TryParse(id, out guid) ||
                id != (guid.ToLowerNoDashString()))
            {
                return null;
            }

            return guid;
        }

        public SyntaxSearchSyncItem Clone()
        {
            return (SyntaxSearchSyncItem)CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var checkOther = other as SyntaxSearchSyncItem;

            // Both strings are compared with ordinal string equality, so two null titles match,
            // but a null and an empty title do not.
            if (checkOther == null ||
                Title != checkOther.Title ||
                Xml != checkOther.Xml)
            {
                return false;
            }

            return true;
        }

        protected override SyncItem CloneCore()
        {
            return new SyntaxSearchSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // Title may be empty as long as it is not null, while Xml must have content.
            if (Title == null)
            {
                throw new SyncItemException("SyntaxSearch must have a title");
            }

            if (Xml.IsNullOrEmpty())
            {
                throw new SyncItemException("SyntaxSearch must have an xml content");
            }
        }

        private SyntaxSearchSyncItem(SyntaxSearchSyncItem source) :
            base(source)
        {
            Title = source.Title;
            Xml = source.Xml;
        }
    }
}

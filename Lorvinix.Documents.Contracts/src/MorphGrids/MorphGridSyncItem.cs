/*
 * Sync item holding a morph grid's title and arbitrary JSON content, whose Ids are built and
 * parsed by DocumentSyncUtility with a "MorphGrid" tag. Equivalence compares the title and the
 * content tree by value. Validation needs an Id that converts, a non-null title and non-null
 * content. Cloning deep-copies the content so the copies stay independent.
 */
using System;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.MorphGrids
{
    public sealed class MorphGridSyncItem : SyncItem, IHasTitle
    {
        public const string ServiceName = "MorphGrids";

        public MorphGridSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public JObject Content { get; set; }

        /// <summary>
        /// The GUID and the fixed "MorphGrid" string are handed to DocumentSyncUtility, which forms
        /// the Id.
        /// </summary>
        public static string ConvertGuidToId(Guid guid)
        {
            return DocumentSyncUtility.ConvertGuidToDocumentId("MorphGrid", guid);
        }

        public static Guid ConvertIdToGuid(string id)
        {
            return DocumentSyncUtility.ConvertDocumentIdToGuid(id);
        }

        /// <summary>
        /// This is the nullable counterpart of ConvertIdToGuid.
        /// </summary>
        public static Guid? TryConvertIdToGuid(string id)
        {
            return DocumentSyncUtility.TryConvertDocumentIdToGuid(id);
        }
        
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var item = other as MorphGridSyncItem;
            // JToken.DeepEquals compares content structurally, so two separately built but
            // identical trees count as equal.
            return item != null && item.Title == Title && JToken.DeepEquals(item.Content, Content);
        }

        protected override SyncItem CloneCore()
        {
            return new MorphGridSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // The result is discarded; the call is made so that its check runs on the Id.
            ConvertIdToGuid(Id);

            // An empty title passes; only null is rejected.
            if (Title == null)
            {
                throw new SyncItemException("MorphGrid must have title");
            }

            if (Content == null)
            {
                throw new SyncItemException("MorphGrid must have content");
            }
        }

        private MorphGridSyncItem(MorphGridSyncItem source)
            : base(source)
        {
            Title = source.Title;
            // Deep copy so edits to the clone's content do not affect the source; a null Content
            // stays null.
            Content = source.Content.IfNotNull(x => (JObject)x.DeepClone());
        }
    }
}

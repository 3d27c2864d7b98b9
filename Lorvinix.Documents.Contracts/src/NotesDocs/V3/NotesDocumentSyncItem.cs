using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility.IfNotNull;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    #region NotesDocumentSyncItem class

    /// <summary>
    /// Sync item for a notes document.
    /// </summary>
    public sealed class NotesDocumentSyncItem : JsonPatchableSyncItem<NotesDocumentSyncItem>, IHasTitle
    {
        #region public fields

        /// <summary>
        /// Service name used in document IDs.
        /// </summary>
        public const string ServiceName = "Notes";

        #endregion

        #region public constructor

        /// <summary>
        /// Creates an empty sync item.
        /// </summary>
        public NotesDocumentSyncItem()
        {
        }

        #endregion

        #region public methods

        #region Clone method

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>The copy.</returns>
        public NotesDocumentSyncItem Clone()
        {
            // CloneCore is the virtual copy hook, so the base class and this method both end up in
            // the private copy constructor.
            return (NotesDocumentSyncItem) CloneCore();
        }

        #endregion

        #region ConvertIdToGuid method

        /// <summary>
        /// Converts from a document ID to a service ID.
        /// </summary>
        /// <param name="documentId">Document ID.</param>
        /// <returns>Service ID portion of the item ID.</returns>
        public static Guid ConvertIdToGuid(string documentId)
        {
            // This throws on an ID that doesn't parse. Use TryConvertIdToGuid when the input may
            // be malformed.
            return DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
        }

        #endregion

        #region TryConvertIdToGuid method

        /// <summary>
        /// Converts from a document ID to a service ID.
        /// </summary>
        /// <param name="documentId">Document ID.</param>
        /// <returns>Service ID portion of the item ID.</returns>
        public static Guid? TryConvertIdToGuid(string documentId)
        {
            return DocumentSyncUtility.TryConvertDocumentIdToGuid(documentId);
        }

        #endregion

        #region ConvertIdToString method

        /// <summary>
        /// Converts from a service ID to a document ID.
        /// </summary>
        /// <param name="id">Service ID.</param>
        /// <returns>Document ID.</returns>
        public static string ConvertIdToString(Guid id)
        {
            // ServiceName is passed so the resulting document ID carries the "Notes" service
            // prefix; changing that constant changes every ID produced here.
            return DocumentSyncUtility.ConvertGuidToDocumentId(ServiceName, id);
        }

        #endregion

        #region ClearContent method

        /// <summary>
        /// Only the item cross-references are dropped; title, import ID and creation date are kept.
        /// </summary>
        public override void ClearContent()
        {
            Items = null;
        }

        #endregion

        #endregion

        #region protected methods

        #region IsEquivalentToCore method

        /// <summary>
        /// Determines whether this object is equivalent to another object, in the "functionally identical" sense.
        /// An object is equivalent if it differs only in runtime data or transient values such as sync download times.
        /// </summary>
        /// <param name="other">Another object to compare in the "functionally identical" sense.</param>
        /// <returns><c>true</c> iff the objects are equivalent.</returns>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            // Base fields are checked first, so a mismatch there returns false before any
            // notes-specific field is compared.
            if (!base.IsEquivalentToCore(other))
            {
                return false;
            }

            var otherDoc = other as NotesDocumentSyncItem;
            // HasV3Data is JSON-ignored but still counts here, so two items loaded from identical
            // JSON can differ if one had the flag set in memory. Items are compared with the
            // equivalence comparer, which matches ID, revision and that flag, in order.
            return otherDoc != null &&
                otherDoc.Title == Title &&
                otherDoc.ImportId == ImportId &&
                otherDoc.CreatedDate == CreatedDate &&
                otherDoc.HasV3Data == HasV3Data &&
                otherDoc.Items.AreEqual(Items, Equivalence.GetEqualityComparer<NotesItemRevisionId>());
        }

        #endregion

        #region CloneCore method

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>The copy.</returns>
        protected override SyncItem CloneCore()
        {
            return new NotesDocumentSyncItem(this);
        }

        #endregion

        #region ValidateCore method

        /// <summary>
        /// Validates this object.
        /// </summary>
        /// <exception cref="Lorvinix.Sync.SyncItemException">Object is invalid, or objects that it's got a reference is invalid</exception>
        protected override void ValidateCore()
        {
            // The ID must survive a round trip to a Guid and back, so any ID that isn't exactly
            // the canonical form built by ConvertIdToString is rejected, even if it names the same
            // Guid.
            if (ConvertIdToString(ConvertIdToGuid(Id)) != Id)
            {
                throw new SyncItemException("Id does not round-trip.");
            }

            // A patch may leave Title out, because it only carries changed fields; a full item
            // must have one.
            if (!IsPatch() && Title == null)
            {
                throw new SyncItemException("Title must not be null");
            }
        }

        #endregion

        #endregion

        #region private methods

        #region constructor

        private NotesDocumentSyncItem(NotesDocumentSyncItem source)
            : base(source)
        {
            // Strings and the date are immutable, so copying the references is enough.
            Title = source.Title;
            ImportId = source.ImportId;
            CreatedDate = source.CreatedDate;
            // Each cross-reference is cloned into a new read-only list, so the copy's items can be
            // edited without touching the source. A null list stays null.
            Items = source.Items.IfNotNull(x => x.Select(r => r.Clone()).ToList().AsReadOnly());

            // The patch is cloned, not shared, so editing it on one item never changes the other.
            Patch = source.Patch.IfNotNull(x => x.Clone());
            PatchCheck = source.PatchCheck;
            HasV3Data = source.HasV3Data;
        }

        #endregion

        #endregion

        #region properties

        #region Title property

        /// <summary>
        /// Title.
        /// </summary>

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        #endregion

        #region ImportId property

        /// <summary>
        /// Client or server assigned identifier for the document.  The server uses this to prevent multiple
        /// client devices from import the same legacy notes.
        /// </summary>
        [JsonProperty("importId", NullValueHandling = NullValueHandling.Ignore)]
        public string ImportId { get; set; }

        #endregion

        #region CreatedDate property

        /// <summary>
        /// Time when the document was originally created.
        /// </summary>
        [JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset CreatedDate { get; set; }

        #endregion

        #region Items property

        /// <summary>
        /// Items in the document itself.
        /// </summary>
        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> Items { get; set; }
        #endregion

        #region HasV3Data property

        /// <summary>
        /// Whether the document has V3 data.
        /// </summary>
        [JsonIgnore]
        public bool HasV3Data { get; set; }

        #endregion

        #endregion
    }

    #endregion
}

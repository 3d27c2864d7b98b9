using System;
using System.Collections.ObjectModel;
using Libronix.Utility;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.CodeDocs
{
    /// <summary>
    /// An item that represents an item to store in an Code repository and includes all aspects of the
    /// SyncItem type.
    /// </summary>
    public sealed class CodeDocumentSyncItem : JsonPatchableSyncItem<CodeDocumentSyncItem>, IHasTitle, IHasGroup
    {
        /// <summary>
        /// The name of the service that is associated with this sync item.
        /// </summary>
        public const string ServiceName = "CodeDocs";

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeDocumentSyncItem"/> class.
        /// </summary>
        public CodeDocumentSyncItem() { }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the code lines.
        /// </summary>
        public ReadOnlyCollection<string> Code { get; set; }

        /// <summary>
        /// The id of the group to which this document belongs, or null for the root group.
        /// </summary>
        [JsonIgnore]
        public string GroupId { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public CodeDocumentSyncItem Clone()
        {
            return (CodeDocumentSyncItem)CloneCore();
        }

        /// <summary>Converts the document identifier to a guid.</summary>
        /// <param name="documentId">The document identifier.</param>
        /// <exception cref="SyncItemException">Thrown if id is not guid-based.</exception>
        public static Guid ConvertIdToGuid(string documentId)
        {
            return DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
        }

        /// <summary>
        /// Converts the id to GUID or returns <c>null</c> if not possible.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public static Guid? TryConvertIdToGuid(string id)
        {
            return DocumentSyncUtility.TryConvertDocumentIdToGuid(id);
        }

        /// <summary>Converts the guid to an ID.</summary>
        /// <param name="guid">The guid.</param>
        public static string ConvertGuidToId(Guid guid)
        {
            // Uses the "Code" prefix; must stay identical to ConvertIdToString so ids round-trip.
            return DocumentSyncUtility.ConvertGuidToDocumentId("Code", guid);
        }

        /// <summary>
        /// Converts the guid to a document id string.
        /// </summary>
        public static string ConvertIdToString(Guid id)
        {
            return DocumentSyncUtility.ConvertGuidToDocumentId("Code", id);
        }

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.IsEquivalentTo(T)" />.
        /// </summary>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            // The base comparison runs first so patch state differences make the items differ even
            // when content matches.
            if (!base.IsEquivalentToCore(other))
                return false;

            var otherCode = other as CodeDocumentSyncItem;
            // Code lines compare in order; Code is dereferenced on the other item, so equivalence
            // relies on AreEqual accepting null.
            return otherCode != null && otherCode.Title == Title && otherCode.Code.AreEqual(Code) &&
                otherCode.GroupId == GroupId;
        }

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.Clone()" />.
        /// </summary>
        protected override SyncItem CloneCore()
        {
            return new CodeDocumentSyncItem(this);
        }

        /// <summary>
        /// Implements <see cref="IValidates.Validate" />.
        /// </summary>
        protected override void ValidateCore()
        {
            // Rejects ids that parse to a GUID but are not in the canonical form, so one document
            // never has two id spellings.
            if (ConvertIdToString(ConvertIdToGuid(Id)) != Id)
                throw new SyncItemException("Id does not round-trip.");

            // A patch can omit all of the content normally required for a full document update.
            if (Patch == null)
            {
                // Full updates need a title and code; a patch skips both because it may change
                // only part of the document.
                if (Title == null)
                    throw new SyncItemException("Title cannot be null.");
                if (Code == null)
                    throw new SyncItemException("Code cannot be null.");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeDocumentSyncItem"/> class by copying all properties from
        /// another instance.
        /// </summary>
        /// <param name="item">item to copy or clone.</param>
        private CodeDocumentSyncItem(CodeDocumentSyncItem item)
            : base(item)
        {
            Title = item.Title;
            // Shares the read-only code list rather than copying it.
            Code = item.Code;
            GroupId = item.GroupId;
        }
    }
}

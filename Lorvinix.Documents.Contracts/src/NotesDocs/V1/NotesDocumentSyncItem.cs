using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    /// <summary>
    /// A notes document, as returned from notesdocs/v1/getnotesdocuments.
    /// </summary>
    public sealed class NotesDocumentSyncItem : JsonPatchableSyncItem<NotesDocumentSyncItem>, IHasTitle
    {
        /// <summary>
        /// The service associated with this sync item type.
        /// </summary>
        public const string ServiceName = "Notes";

        /// <summary>
		/// Creates an empty item.
		/// </summary>
		public NotesDocumentSyncItem() {}

		/// <summary>
		/// The user title of the document.
		/// </summary>
		[JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// The client import ID of the document.
		/// </summary>
		[JsonProperty(PropertyName = "importId", NullValueHandling = NullValueHandling.Ignore)]
		public string ImportId { get; set; }

		/// <summary>
		/// The original creation date of the document.
		/// </summary>
		[JsonProperty(PropertyName = "created", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// The items in this document.
        /// </summary>
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> Items { get; set; }

        /// <summary>
        /// A value indicating whether this document from the server knows about notes tabs or indicators.
        /// </summary>
        [JsonIgnore]
        public bool HasV3Data { get; set; }

        /// <summary>
		/// Creates a copy of the item.
		/// </summary>
		public new NotesDocumentSyncItem Clone()
		{
			// CloneCore returns a NotesDocumentSyncItem built by the private copy constructor, so
			// this cast cannot fail.
			return (NotesDocumentSyncItem)CloneCore();
		}

		/// <summary>
		/// Converts the given document ID (e.g. "Fe5850dbc-5f8d-4061-81f1-37b14c6b048f") to
		/// its corresponding GUID (e.g. "e5850dbc-5f8d-4061-81f1-37b14c6b048f").
		/// </summary>
		/// <param name="documentId">The ID to convert.</param>
		/// <returns>The converted GUID.</returns>
		/// <exception cref="ArgumentNullException">documentId is null.</exception>
        /// <exception cref="FormatException">The document ID has an invalid format.</exception>
		public static Guid ConvertIdToGuid(string documentId)
        {
            return DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
        }

		/// <summary>
		/// Tries to convert the given document ID (e.g. "Fe5850dbc-5f8d-4061-81f1-37b14c6b048f") to
        /// its corresponding GUID (e.g. "e5850dbc-5f8d-4061-81f1-37b14c6b048f").
		/// </summary>
		/// <param name="documentId">The ID to convert.</param>
		/// <returns>The converted GUID, or null.</returns>
		public static Guid? TryConvertIdToGuid(string documentId)
        {
            return DocumentSyncUtility.TryConvertDocumentIdToGuid(documentId);
        }

        /// <summary>
        /// Converts the given GUID (e.g. "e5850dbc-5f8d-4061-81f1-37b14c6b048f") to its
        /// corresponding document ID (e.g. "Fe5850dbc-5f8d-4061-81f1-37b14c6b048f").
        /// </summary>
        /// <param name="id">The GUID to convert.</param>
        /// <returns>The converted ID.</returns>
        public static string ConvertIdToString(Guid id)
        {
            return DocumentSyncUtility.ConvertGuidToDocumentId(ServiceName, id);
        }

        /// <summary>
        /// Removes all content while preserving previously cleared content and the patch.
        /// </summary>
        public override void ClearContent()
        {
            // Only Items is cleared; Title, ImportId and CreatedDate stay so the document keeps
            // its identity and validates as non-patch.
            Items = null;
        }

        /// <summary>
        /// Determines whether this sync item's content properties are equivalent to the
        /// specified sync item's content properties. Must not mutate <paramref name="other"/>.
        /// </summary>
        /// <param name="other">The sync item to compare to.</param>
        /// <returns>true if equivalent; otherwise, false.</returns>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            if (!base.IsEquivalentToCore(other))
                return false;

            NotesDocumentSyncItem otherAsType = other as NotesDocumentSyncItem;

            // HasV3Data is compared even though it is never serialized, so a copy that lost the
            // flag is not equivalent.
            return otherAsType != null && otherAsType.Title == Title &&
                otherAsType.ImportId == ImportId &&
                otherAsType.CreatedDate == CreatedDate &&
                otherAsType.HasV3Data == HasV3Data &&
                EnumerableUtility.AreEqual(otherAsType.Items, Items, Equivalence.GetEqualityComparer<NotesItemRevisionId>());
        }

        /// <summary>
        /// Creates a copy of the item.
        /// </summary>
        protected override SyncItem CloneCore()
        {
            return new NotesDocumentSyncItem(this);
        }

        /// <summary>
        /// Implements the semantics of the Validate method.
        /// </summary>
        protected override void ValidateCore()
        {
            // Rejects ids whose GUID conversion succeeds but whose text differs from the canonical
            // form, so two spellings of one document cannot coexist.
            if (ConvertIdToString(ConvertIdToGuid(Id)) != Id)
                throw new SyncItemException("Id does not round-trip.");

            // A patch may omit Title; a full document must carry one.
            if (!IsPatch() && Title == null)
                throw new SyncItemException("Title must not be null");
        }

        private NotesDocumentSyncItem(NotesDocumentSyncItem source)
            : base(source)
        {
            Title = source.Title;
            ImportId = source.ImportId;
            CreatedDate = source.CreatedDate;
            // Items are cloned one by one so edits to the copy's entries never reach the source; a
            // null list stays null.
            Items = source.Items.IfNotNull(x => x.Select(r => r.Clone()).ToList().AsReadOnly());
            // Patch is cloned as well, while PatchCheck is a string and can be shared.
            Patch = source.Patch.IfNotNull(x => x.Clone());
            PatchCheck = source.PatchCheck;
            HasV3Data = source.HasV3Data;
        }

        /// <summary>
        /// https://en.wikipedia.org/wiki/List_of_UTC_time_offsets
        /// </summary>
        private static readonly TimeSpan[] s_timeZoneOffsets = new[]
        {
            TimeSpan.FromHours(-12), TimeSpan.FromHours(-11), TimeSpan.FromHours(-10),
            TimeSpan.FromHours(-9), TimeSpan.FromHours(-8), TimeSpan.FromHours(-7),
            TimeSpan.FromHours(-6), TimeSpan.FromHours(-5), TimeSpan.FromHours(-4.5),
            TimeSpan.FromHours(-4), TimeSpan.FromHours(-3.5), TimeSpan.FromHours(-3),
            TimeSpan.FromHours(-2), TimeSpan.FromHours(-1), TimeSpan.FromHours(0),
            TimeSpan.FromHours(1), TimeSpan.FromHours(2), TimeSpan.FromHours(3),
            TimeSpan.FromHours(3.5), TimeSpan.FromHours(4), TimeSpan.FromHours(4.5),
            TimeSpan.FromHours(5), TimeSpan.FromHours(5.5), TimeSpan.FromHours(5.75),
            TimeSpan.FromHours(6), TimeSpan.FromHours(6.5), TimeSpan.FromHours(7),
            TimeSpan.FromHours(8), TimeSpan.FromHours(9), TimeSpan.FromHours(9.5),
            TimeSpan.FromHours(10), TimeSpan.FromHours(11), TimeSpan.FromHours(12),
            TimeSpan.FromHours(13),
        };

        /// <summary>
        /// Handles the case where timestamps can't roundtrip via JSON by retrying the patch check
        /// with the creation date expressed in each common time zone offset.
        /// </summary>
        protected override void VerifyPatchCheck(NotesDocumentSyncItem patchableItem, JToken patched)
        {
            // The plain check runs first; the offset loop only runs when it fails, so the common
            // case costs one comparison.
            try
            {
                base.VerifyPatchCheck(patchableItem, patched);
            }
            catch (SyncItemPatchException)
            {
                string expectedPatchCheck = PatchCheck ;
                // Works on a copy so the caller's patched token keeps its original "created" value
                // whichever offset matches.
                var adjusted = new JObject((JObject)patched);
                var parsedDate = DateTimeOffsetUtility.ParseIso8601(adjusted["created"].ToString());

                bool matchFound = false;
                // Each offset keeps the same instant and only changes how it is written, e.g.
                // 10:00+00:00 becomes 05:00-05:00, which changes the hashed text.
                foreach (TimeSpan timeZoneOffset in s_timeZoneOffsets)
                {

                    // The loop stops at the first offset whose rendering reproduces PatchCheck;
                    // the order of the table only affects how soon that happens.
                    adjusted["created"] = DateTimeOffsetUtility.ToIso8601(parsedDate.ToOffset(timeZoneOffset));
                    if (expectedPatchCheck == CreatePatchCheck(adjusted))
                    {
                        matchFound = true;
                        break;
                    }
                }
                // A bare throw rethrows the original exception so the caller sees the first
                // mismatch, not one from the retries.
                if (!matchFound)
                    throw;
            }
        }
    }
}

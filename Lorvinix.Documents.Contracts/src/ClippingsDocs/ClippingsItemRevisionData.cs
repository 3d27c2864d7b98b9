using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    /// <summary>
    /// Data associated with a clippings item and used within a document to represent clippings.
    /// </summary>
    [JsonObject]
    public sealed class ClippingsItemRevisionData : IHasEquivalence<ClippingsItemRevisionData>
    {
        /// <summary>
        /// Gets / sets the item's GUID. This does not change when the item is modified, only on creation.
        /// </summary>
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Include)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets / sets the item's revision GUID. This *does* change when the item is modified.
        /// </summary>
        [JsonProperty("rev", DefaultValueHandling = DefaultValueHandling.Include)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>Gets / sets the ID of the document in which this clipping is or was located.</summary>
        [JsonProperty("docId", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets / sets the resource ID of the document in which this clipping is or was located.
        /// Required.
        /// </summary>
        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets / sets the text range start position where the item is currently defined.
        /// Required.
        /// </summary>
        [JsonProperty("startPosition", NullValueHandling = NullValueHandling.Ignore)]
        public string StartPosition { get; set; }

        /// <summary>
        /// Gets / sets the text range end position where the item is currently defined.
        /// </summary>
        [JsonProperty("endPosition", NullValueHandling = NullValueHandling.Ignore)]
        public string EndPosition { get; set; }

        /// <summary>
        /// Gets / sets the UTC date and time when the item was created.
        /// </summary>
        [JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Gets / sets the title of the item as the user was able to see it.
        /// Required.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string UserTitle { get; set; }

        /// <summary>
        /// Gets / sets the content of the item, including formatting, when the item was created.
        /// </summary>
        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        /// <summary>
        /// Gets / sets the note content associated with the item. This can be null.
        /// </summary>
        [JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// Gets / sets an ordered list of tags associated with the item.
        /// </summary>
        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Tags { get; set; }

        /// <summary>
        /// The namespace used for imported clippings item revision ids.
        /// </summary>
        /// <remarks>
        /// This value must not change after a Clippings item has been migrated to a Revision id.
        /// </remarks>
        public static readonly Guid ClippingsItemRevisionImportNamespace = new Guid("bd39fb8f-1357-46a8-ba7f-8a9216177cb1");

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.Clone" />.
        /// </summary>
        public ClippingsItemRevisionData Clone()
        {
            // The clone is shallow for Tags: both instances share the same collection, which is
            // safe only because it is read-only.
            return new ClippingsItemRevisionData
            {
                Id = Id,
                Revision = Revision,
                DocumentId = DocumentId,
                ResourceId = ResourceId,
                StartPosition = StartPosition,
                EndPosition = EndPosition,
                CreatedDate = CreatedDate,
                UserTitle = UserTitle,
                Content = Content,
                Notes = Notes,
                Tags = Tags,
            };
        }

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.IsEquivalentTo(T)" />.
        /// </summary>
        public bool IsEquivalentTo(ClippingsItemRevisionData other)
        {
            // Strings compare by ordinal value; Tags are compared in order, so the same tags in a
            // different order are not equivalent.
            return (other != null)
                && (other.Id == Id)
                && (other.Revision == Revision)
                && (other.DocumentId == DocumentId)
                && (other.ResourceId == ResourceId)
                && (other.StartPosition == StartPosition)
                && (other.EndPosition == EndPosition)
                && (other.CreatedDate == CreatedDate)
                && (other.UserTitle == UserTitle)
                && (other.Content == Content)
                && (other.Notes == Notes)
                && other.Tags.AreEqual(Tags);
        }

        /// <summary>
        /// Validates the item. Not all fields are considered important enough to cause the item to be rejected
        /// if they are invalid. We're interested in validating fields that cause serious problems in the UI if
        /// they're invalid or which are corruption tends to produce.
        /// </summary>
        public void Validate()
        {
            // The resource id format is checked before the null checks, so a present but illegal
            // id is reported as invalid rather than missing.
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
                throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", ResourceId));
            // EndPosition, Notes, Tags and the GUIDs are not checked; only fields whose absence
            // breaks display are rejected here.
            if (DocumentId == null)
                throw new InvalidOperationException("Document Id of clippings item cannot be null");
            if (ResourceId == null)
                throw new InvalidOperationException("Resource Id of clippings item cannot be null");
            if (StartPosition == null)
                throw new InvalidOperationException("Start position of clippings item cannot be null");
            if (UserTitle == null)
                throw new InvalidOperationException("User Title of clippings item cannot be null");
            if (Content == null)
                throw new InvalidOperationException("Content of clippings item cannot be null");
        }

        /// <summary>
        /// Calculates an estimated number of bytes this item will consume when serialized to JSON.
        /// </summary>
        public int GetApproximateJsonByteCount()
        {
            // The base of 159 covers the property names, punctuation, both GUIDs and the created
            // date, which are always written.
            int count = 159; // default size from counting static chars and GUIDs.
            // Each constant is the quoted property name plus colon, quotes and comma, e.g. "docId"
            // gives 11 extra chars, so a 10-char id adds 21.
            if (DocumentId != null)
                count += 11 + DocumentId.Length;
            if (ResourceId != null)
                count += 16 + ResourceId.Length;
            if (StartPosition != null)
                count += 19 + StartPosition.Length;
            if (EndPosition != null)
                count += 17 + EndPosition.Length;
            // Lengths count UTF-16 chars, not UTF-8 bytes or escapes, so non-ASCII or escaped text
            // makes this an underestimate.
            if (UserTitle != null)
                count += 15 + UserTitle.Length;
            if (Content != null)
                count += 13 + Content.Length;
            if (Notes != null)
                count += 11 + Notes.Length;
            if (Tags != null)
            {
                // Eleven covers the "tags" name, colon and brackets; each tag then adds two quotes
                // and a comma, so ["a","bc"] adds 11 + 4 + 5 = 20.
                count += 11;
                count += Tags.Sum(tag => 3 + tag.Length);
            }
            return count;
        }
    }

    /// <summary>
    /// Extension methods for <see cref="ClippingsItemRevisionData"/>.
    /// </summary>
    public static class ClippingsItemRevisionDataUtility
    {
        /// <summary>
        /// Gets a <see cref="ClippingsItemRevisionId"/> object containing <see cref="ClippingsItemRevisionData.Id"/>
        /// and <see cref="ClippingsItemRevisionData.Revision"/> from this object.
        /// </summary>
        public static ClippingsItemRevisionId GetRevisionId(this ClippingsItemRevisionData data)
        {
            // Only the identity and revision are copied, giving a lightweight key for comparing
            // items across revisions.
            return new ClippingsItemRevisionId { Id = data.Id, Revision = data.Revision };
        }
    }
}

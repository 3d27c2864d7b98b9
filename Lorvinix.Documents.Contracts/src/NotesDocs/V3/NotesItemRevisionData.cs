using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using System.ComponentModel;
using Libronix.Utility.Converters;
using Libronix.Utility.Json.Converters;
using Libronix.Utility.Json;
using Lorvinix.Documents.Contracts.Labels.V1;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// Data for a revision of a single notes item.  Such a thing has no inherent ordering in the document.
    /// </summary>
    public sealed class NotesItemRevisionData : IHasEquivalence<NotesItemRevisionData>
    {
        /// <summary>
        /// Namespace used to generate import IDs for items imported from old notes documents.
        /// </summary>
        public static readonly Guid NotesItemRevisionImportNamespace = new Guid("bd39fb8f-1357-46a8-ba7f-8a9216177cb1");

        /// <summary>
        /// Item ID.
        /// </summary>
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// Item revision ID.
        /// </summary>
        [JsonProperty("rev", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// Document ID.
        /// </summary>
        [JsonProperty("docId", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Attachment points.
        /// </summary>
        [JsonProperty("attachments", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<AttachmentPoint> AttachmentPoints { get; set; }

        /// <summary>
        /// User title for the item.
        /// </summary>
        [JsonProperty("userTitle", NullValueHandling = NullValueHandling.Ignore)]
        public string UserTitle { get; set; }

        /// <summary>
        /// Content for the item.
        /// </summary>
        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        #region color property

        /// <summary>
        /// Color, or <c>null</c>.
        /// </summary>
        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
        public Color32? Color { get; set; }

        #endregion

        #region markupKind property

        /// <summary>
        /// Markup kind for the item.
        /// </summary>
        [JsonProperty("markupKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(NotesItemMarkupKind.Highlight)]
        public NotesItemMarkupKind MarkupKind { get; set; }

        #endregion

        #region markupStyleName property

        /// <summary>
        /// Markup style name for the item.  For V3 items, this is a cross reference in the document to a
        /// "markup style item" (see <see cref="NotesMarkupStyleData"/>).  For upgraded items from V2, it's a JSON dictionary
        /// literal string defined in NotesService.Core.dll, <see cref="NotesMarkupStyle"/>.
        /// </summary>
        [JsonProperty("markupStyle", NullValueHandling = NullValueHandling.Ignore)]
        public string MarkupStyleName { get; set; }

        #endregion

        #region CreatedDate property

        /// <summary>
        /// Time when the item was created.  May be time epoch
        /// if unknown.
        /// </summary>
        [JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset CreatedDate { get; set; }

        #endregion

        #region ModifiedDate property

        /// <summary>
        /// Time when the item was modified.  May be time epoch
        /// if unknown.
        /// </summary>
        [JsonProperty("modified", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset ModifiedDate { get; set; }

        #endregion

        #region ImportId property

        /// <summary>
        /// Client or server assigned identifier for the document.  The server uses this to prevent multiple
        /// client devices from import the same legacy notes.
        /// </summary>
        [JsonProperty("importId", NullValueHandling = NullValueHandling.Ignore)]
        public string ImportId { get; set; }

        #endregion

        /// <summary>
        /// Level this item is at in item hierarchy.  This is only for UI.
        /// </summary>
        [JsonProperty("level", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(0)]
        public int Level { get; set; }

        /// <summary>
        /// Item indicator.  This is only for UI.
        /// </summary>
        [JsonProperty("indicatorKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(NotesItemIndicatorKind.Box)]
        public NotesItemIndicatorKind IndicatorKind { get; set; }

        /// <summary>
        /// Metadata.
        /// </summary>
        [JsonProperty("labels", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<LabelData> Labels { get; set; }

        /// <summary>
        /// Tag strings.  Tags are only for UI.
        /// </summary>
        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Tags { get; set; }

        /// <summary>
        /// Extra JSON fields that clients should preserve in item round trip, or <c>null</c>.
        /// </summary>
        [JsonProperty("extra", NullValueHandling = NullValueHandling.Ignore)]
        public JObject Extra { get; set; }

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>The copy.</returns>
        public NotesItemRevisionData Clone()
        {
            // Tags is shared, not copied; this is acceptable only while the collection stays
            // read-only. Extra is deep-cloned because a JObject is mutable.
            return new NotesItemRevisionData
            {
                Id = this.Id,
                Revision = this.Revision,
                DocumentId = this.DocumentId,
                UserTitle = this.UserTitle,
                Content = this.Content,
                Color = this.Color,
                MarkupKind = this.MarkupKind,
                MarkupStyleName = this.MarkupStyleName,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ImportId = this.ImportId,
                Level = this.Level,
                IndicatorKind = this.IndicatorKind,
                Labels = this.Labels == null ? null : this.Labels.Select(label => label.Clone()).ToReadOnlyCollection(),
                AttachmentPoints = this.AttachmentPoints == null ? null : this.AttachmentPoints.Select(attachmentPoint => attachmentPoint.Clone()).ToReadOnlyCollection(),
                Tags = this.Tags,
                Extra = JsonUtility.Clone(this.Extra),
            };
        }

        #region IsEquivalentTo method

        /// <summary>
        /// Determines whether this object is equivalent to another object, in the "functionally identical" sense.
        /// An object is equivalent if it differs only in runtime data or transient values such as sync download times.
        /// </summary>
        /// <param name="other">Another object to compare in the "functionally identical" sense.</param>
        /// <returns><c>true</c> iff the objects are equivalent.</returns>
        public bool IsEquivalentTo(NotesItemRevisionData other)
        {
            // Labels, attachment points and tags are compared as ordered sequences, so the same
            // entries in another order make two items non-equivalent. Extra is compared
            // structurally with JToken.DeepEquals.
            if(other == null || other.Id != Id ||
                other.Revision != Revision ||
                other.DocumentId != DocumentId ||
                other.UserTitle != UserTitle ||
                other.Content != Content ||
                other.Color != Color ||
                other.MarkupKind != MarkupKind ||
                other.MarkupStyleName != MarkupStyleName ||
                other.CreatedDate != CreatedDate ||
                other.ModifiedDate != ModifiedDate ||
                other.ImportId != ImportId ||
                other.Level != Level ||
                other.IndicatorKind != IndicatorKind ||
                other.Labels.AreSequencesEquivalent(Labels) == false ||
                other.AttachmentPoints.AreSequencesEquivalent(AttachmentPoints) == false ||
                other.Tags.AreEqual(Tags) == false ||
                JToken.DeepEquals(other.Extra, Extra) == false)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Validate method

        /// <summary>
        /// Validates this object.
        /// </summary>
        /// <exception cref="Lorvinix.Sync.SyncItemException">Object is invalid, or objects that it's got a reference is invalid</exception>
        public void Validate()
        {
            // Each attachment point validates itself and throws on failure; a null list counts as
            // empty.
            foreach (var x in AttachmentPoints.EmptyIfNull())
            {
                x.Validate();
            }

            // A null tag is rejected here because the size estimate below reads tag.Length and
            // would fail on it.
            if (Tags.EmptyIfNull().Where(x => x == null).CountIsAtLeast(1))
            {
                throw new SyncItemException("Tags must not have any null entries");
            }
        }

        #endregion

        #region GetApproximateJsonByteCount method

        /// <summary>
        /// Approximate amount of space this note would take to store in JSON format.
        /// </summary>
        /// <returns>Byte count.</returns>
        public int GetApproximateJsonByteCount()
        {
            // This is an estimate, not an exact serialized size. The base of 159 covers fields
            // that are always written, and each optional field adds its key overhead plus its
            // length. For example, a Content of 100 characters adds 13 + 100 = 113. Fields left at
            // their JSON default, such as a Highlight markup kind, level 0 or a Box indicator, add
            // nothing because they are omitted. Labels are measured by actually serializing them.
            return 159 +
                (DocumentId == null ? 0 : (11 + DocumentId.Length)) +
                (UserTitle == null ? 0 : (15 + UserTitle.Length)) +
                (Content == null ? 0 : (13 + Content.Length)) +
                (Color == null ? 0 : 20) +
                (MarkupKind == NotesItemMarkupKind.Highlight ? 0 : (14 + 17)) +
                (MarkupStyleName == null ? 0 : (17 + MarkupStyleName.Length)) +
                (ImportId == null ? 0 : (14 + ImportId.Length)) +
                (Level == 0 ? 0 : 12) +
                (IndicatorKind == NotesItemIndicatorKind.Box ? 0 : 30) +
                (Labels == null ? 0 : 12 + JsonUtility.ToJsonByteCount(Labels)) +
                (Tags == null ? 0 : 11 + Tags.Sum(tag => 3 + tag.Length)) +
                AttachmentPoints.EmptyIfNull().Sum(x => x.GetApproximateByteCount());
        }

        #endregion

    }
}

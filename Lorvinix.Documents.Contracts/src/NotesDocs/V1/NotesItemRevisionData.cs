using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System;
using System.ComponentModel;


namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    /// <summary>
    /// A revision of a NotesDoc.
    /// </summary>
    public sealed class NotesItemRevisionData : IHasEquivalence<NotesItemRevisionData>
    {
        public static readonly Guid NotesItemRevisionImportNamespace = new Guid("bd39fb8f-1357-46a8-ba7f-8a9216177cb1");

        public NotesItemRevisionData() { }

        /// <summary>
        /// The item's identity.
        /// </summary>
        [JsonProperty(PropertyName = "id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// The item's current revision.
        /// </summary>
        [JsonProperty(PropertyName = "rev", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// The notes document ID of the note.
        /// </summary>
        /// <remarks>
        /// This property is read-only.
        /// This may be null for notes created by non-desktop clients and notes imported
        /// from drafts and annotations.
        /// </remarks>
        [JsonProperty(PropertyName = "docId", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentId { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItemType.Kind"/>.
        /// </summary>
        [JsonProperty(PropertyName = "kind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(NotesItemKind.None)]
        public NotesItemKind Kind { get; set; }

        /// <summary>
        /// The JSON-encoded version of the legal resource ID corresponding to the <see cref="NotesItemKind.TextRange"/>.
        /// </summary>
        [JsonProperty(PropertyName = "resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItemType.TextRange"/>.
        /// </summary>
        [JsonProperty(PropertyName = "textRange", NullValueHandling = NullValueHandling.Ignore)]
        public string TextRange { get; set; }

        /// <summary>
        /// The JSON-encoded version of the <see cref="SchemaLocationUri.DataTypeName"/> of the <see cref="NotesItemKind.Reference"/>.
        /// </summary>
        [JsonProperty(PropertyName = "dataTypeName", NullValueHandling = NullValueHandling.Ignore)]
        public string DataTypeName { get; set; }

        /// <summary>
        /// The JSON-encoded version of the <see cref="SchemaLocation.DataTypeReference"/>
        /// of the <see cref="NotesItemKind.Reference"/>.
        /// </summary>
        [JsonProperty(PropertyName = "reference", NullValueHandling = NullValueHandling.Ignore)]
        public string DataTypeReference { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItemType.Headword"/>.
        /// </summary>
        [JsonProperty(PropertyName = "headword", NullValueHandling = NullValueHandling.Ignore)]
        public string Headword { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItem.HeadwordLanguage"/>.
        /// </summary>
        [JsonProperty(PropertyName = "headwordLanguage", NullValueHandling = NullValueHandling.Ignore)]
        public string HeadwordLanguage { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItem.UserTitle"/>.
        /// </summary>
        [JsonProperty(PropertyName = "userTitle", NullValueHandling = NullValueHandling.Ignore)]
        public string UserTitle { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItem.Content"/>.
        /// </summary>
        [JsonProperty(PropertyName = "content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItem.Color"/>.
        /// </summary>
        /// <remarks>
        /// The 'a' channel is always 0xFF.
        /// </remarks>
        [JsonProperty(PropertyName = "color", NullValueHandling = NullValueHandling.Ignore)]
        public Color32? Color { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItem.MarkupKind"/>.
        /// </summary>
        [JsonProperty(PropertyName = "markupKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(NotesItemMarkupKind.Highlight)]
        public NotesItemMarkupKind MarkupKind { get; set; }

        /// <summary>
        /// The JSON-encoded version of the style name of the note.
        /// </summary>
        [JsonProperty(PropertyName = "markupStyle", NullValueHandling = NullValueHandling.Ignore)]
        public string MarkupStyleName { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesDocumentItem.CreatedDate"/>.
        /// </summary>
        [JsonProperty(PropertyName = "created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItem.ModifiedDate"/>.
        /// </summary>
        [JsonProperty(PropertyName = "modified", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset ModifiedDate { get; set; }

        /// <summary>
        /// An opaque string identifying the source of the item.
        /// </summary>
        [JsonProperty(PropertyName = "importId", NullValueHandling = NullValueHandling.Ignore)]
        public string ImportId { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItemType.Level"/>.
        /// </summary>
        [JsonProperty(PropertyName = "level", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(0)]
        public int Level { get; set; }

        /// <summary>
        /// The JSON-encoded version of <see cref="NotesItem.IndicatorKind"/>.
        /// </summary>
        [JsonProperty(PropertyName = "indicatorKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(NotesItemIndicatorKind.Box)]
        public NotesItemIndicatorKind IndicatorKind { get; set; }

        /// <summary>
        /// Creates a copy of this revision data.
        /// </summary>
        public NotesItemRevisionData Clone() => new NotesItemRevisionData()
        {
            Id = Id,
            Revision = Revision,
            DocumentId = DocumentId,
            Kind = Kind,
            ResourceId = ResourceId,
            TextRange = TextRange,
            DataTypeName = DataTypeName,
            DataTypeReference = DataTypeReference,
            Headword = Headword,
            HeadwordLanguage = HeadwordLanguage,
            UserTitle = UserTitle,
            Content = Content,
            Color = Color,
            MarkupKind = MarkupKind,
            MarkupStyleName = MarkupStyleName,
            CreatedDate = CreatedDate,
            ModifiedDate = ModifiedDate,
            ImportId = ImportId,
            Level = Level,
            IndicatorKind = IndicatorKind,
        };

        /// <summary>
        /// Checks whether the given notes item corresponds exactly to this object.
        /// </summary>
        public bool IsEquivalentTo(NotesItemRevisionData other)
        {
            return other != null &&
                other.Id == Id &&
                other.Revision == Revision &&
                other.DocumentId == DocumentId &&
                other.Kind == Kind &&
                other.ResourceId == ResourceId &&
                other.TextRange == TextRange &&
                other.DataTypeName == DataTypeName &&
                other.DataTypeReference == DataTypeReference &&
                other.Headword == Headword &&
                other.HeadwordLanguage == HeadwordLanguage &&
                other.UserTitle == UserTitle &&
                other.Content == Content &&
                other.Color == Color &&
                other.MarkupKind == MarkupKind &&
                other.MarkupStyleName == MarkupStyleName &&
                other.CreatedDate == CreatedDate &&
                other.ModifiedDate == ModifiedDate &&
                other.ImportId == ImportId &&
                other.Level == Level &&
                other.IndicatorKind == IndicatorKind;
        }

        /// <summary>
        /// Checks whether the object's state is consistent, and throws otherwise.
        /// </summary>
        public void Validate()
        {
            // Any ResourceId present must be legal, checked before the kind rules so the message
            // names the bad id.
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
                throw new SyncItemException("Invalid resource id: '{0}'".FormatInvariant(ResourceId));

            bool valid;
            // Each kind requires its own fields and forbids all others; for TextRange, e.g.,
            // ResourceId and TextRange are required and the reference and headword fields must be
            // null.
            switch (Kind)
            {
                case NotesItemKind.TextRange:
                    valid = ResourceId != null &&
                        TextRange != null &&
                        DataTypeName == null &&
                        DataTypeReference == null &&
                        HeadwordLanguage == null &&
                        Headword == null;
                    break;
                case NotesItemKind.Reference:
                    valid = DataTypeName != null &&
                        DataTypeReference != null &&
                        ResourceId == null &&
                        TextRange == null &&
                        HeadwordLanguage == null &&
                        Headword == null;
                    break;
                case NotesItemKind.Headword:
                    valid = Headword != null &&
                        HeadwordLanguage != null &&
                        ResourceId == null &&
                        TextRange == null &&
                        DataTypeName == null &&
                        DataTypeReference == null;
                    break;
                case NotesItemKind.None:
                // None and Unattached carry no anchor, so every anchor field must be null.
                case NotesItemKind.Unattached:
                    valid = ResourceId == null &&
                        TextRange == null &&
                        DataTypeName == null &&
                        DataTypeReference == null &&
                        Headword == null &&
                        HeadwordLanguage == null;
                    break;
                default:
                    // An enum value outside the known kinds is rejected rather than treated as
                    // valid.
                    throw new SyncItemException("Unknown kind: {0}".FormatInvariant(Kind));
            }
            if (!valid)
                throw new SyncItemException("The object's state is not consistent with its kind: {0}".FormatInvariant(Kind));
        }

        /// <summary>
        /// Counts string length in chars, not UTF-8 bytes, and assumes fixed sizes for GUIDs,
        /// dates, enums and color, so non-ASCII text or longer enum names make this an
        /// underestimate.
        /// </summary>
        public int GetApproximateJsonByteCount()
        {
            // Id, Revision and both dates are always counted since they are counted whether or not
            // they hold default values.
            int bytes = 2; // braces
            bytes += 38 + 3; // Id
            bytes += 39 + 3; // Revision
            bytes += 33 + 3; // CreatedDate
            bytes += 35 + 3; // ModifiedDate
            // Each optional string costs name plus value plus a fixed 6 for quotes, colon and
            // comma; e.g. a 10-char Content adds 7 + 10 + 6 = 23.
            if (DocumentId != null)
                bytes += 5 + DocumentId.Length + 6;
            if (Kind != NotesItemKind.None)
                bytes += 6 + 1 + 11 + 2;
            if (ResourceId != null)
                bytes += 10 + ResourceId.Length + 6;
            if (TextRange != null)
                bytes += 9 + TextRange.Length + 6;
            if (DataTypeName != null)
                bytes += 12 + DataTypeName.Length + 6;
            if (DataTypeReference != null)
                bytes += 9 + DataTypeReference.Length + 6;
            if (Headword != null)
                bytes += 8 + Headword.Length + 6;
            // HeadwordLanguage is counted as a fixed 5 chars regardless of its real length.
            if (HeadwordLanguage != null)
                bytes += 16 + 5 + 6;
            if (UserTitle != null)
                bytes += 9 + UserTitle.Length + 6;
            if (Content != null)
                bytes += 7 + Content.Length + 6;
            if (Color != null)
                bytes += 5 + 9 + 6;
            // Default-valued enums and Level are skipped, matching DefaultValueHandling.Ignore on
            // those properties.
            if (MarkupKind != NotesItemMarkupKind.Highlight)
                bytes += 10 + 1 + 16 + 4;
            if (MarkupStyleName != null)
                bytes += 11 + MarkupStyleName.Length + 6;
            if (ImportId != null)
                bytes += 8 + ImportId.Length + 6;
            if (Level != 0)
                bytes += 5 + 1 + 2 + 4;
            if (IndicatorKind != NotesItemIndicatorKind.Box)
                bytes += 13 + 3 + 11 + 3;
            return bytes;
        }
    }

    public static class NotesItemRevisionDataUtility
    {
        /// <summary>
        /// Does not carry HasV3Data, so the returned id always has it false.
        /// </summary>
        public static NotesItemRevisionId GetRevisionId(this NotesItemRevisionData data)
        {
            return new NotesItemRevisionId() { Id = data.Id, Revision = data.Revision };
        }
    }
}

/*
 * Holds one revision of a notes item as exchanged with the notes service: id and revision guids,
 * text, styling, dates, labels, tags, attachment points and a free-form Extra JSON object. Clone
 * copies it, cloning each AttachmentPoint and Extra. IsEquivalentTo compares every field,
 * including the nested sequences and Extra's JSON tree. Validate checks attachments, tags and
 * labels and throws SyncItemException. GetApproximateJsonByteCount estimates the serialized size
 * from string lengths plus fixed amounts per field.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json;
using Libronix.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.NotesDocs.V3;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesItemRevisionData : IHasEquivalence<NotesItemRevisionData>
	{
		/// <summary>
		/// Both guids are always written through GuidLowerNoDashJsonConverter, the same format
		/// NotesItemRevisionIdJsonConverter uses for id and rev.
		/// </summary>
		[JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Include), JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Id { get; set; }

		[JsonProperty("rev", DefaultValueHandling = DefaultValueHandling.Include), JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Revision { get; set; }

		[JsonProperty("docId", NullValueHandling = NullValueHandling.Ignore)]
		public string DocumentId { get; set; }

		[JsonProperty("attachments", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<AttachmentPoint> AttachmentPoints { get; set; }

		[JsonProperty("userTitle", NullValueHandling = NullValueHandling.Ignore)]
		public string UserTitle { get; set; }

		[JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
		public string Content { get; set; }

		[JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
		public Color32? Color { get; set; }

		/// <summary>
		/// Highlight is the declared default and is still written; GetApproximateJsonByteCount adds
		/// bytes only for other markup kinds.
		/// </summary>
		[JsonProperty("markupKind", DefaultValueHandling = DefaultValueHandling.Include)]
		[DefaultValue(NotesItemMarkupKind.Highlight)]
		public NotesItemMarkupKind MarkupKind { get; set; }

		[JsonProperty("markupStyle", NullValueHandling = NullValueHandling.Ignore)]
		public string MarkupStyleName { get; set; }

		[JsonProperty("created", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset CreatedDate { get; set; }

		[JsonProperty("modified", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset ModifiedDate { get; set; }

		[JsonProperty("importId", NullValueHandling = NullValueHandling.Ignore)]
		public string ImportId { get; set; }

		/// <summary>
		/// Level and IndicatorKind are always written; the size estimate adds bytes only when they
		/// differ from 0 and Box.
		/// </summary>
		[JsonProperty("level", DefaultValueHandling = DefaultValueHandling.Include)]
		[DefaultValue(0)]
		public int Level { get; set; }

		[JsonProperty("indicatorKind", DefaultValueHandling = DefaultValueHandling.Include)]
		[DefaultValue(NotesItemIndicatorKind.Box)]
		public NotesItemIndicatorKind IndicatorKind { get; set; }

		[JsonProperty("labels", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<LabelData> Labels { get; set; }

		[JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Tags { get; set; }

		/// <summary>
		/// Extra is compared with JToken.DeepEquals, so equivalence depends on its structure and
		/// values, not on object identity.
		/// </summary>
		[JsonProperty("extra", NullValueHandling = NullValueHandling.Ignore)]
		public JObject Extra { get; set; }

		public NotesItemRevisionData Clone()
		{
			// Labels and Tags are assigned by reference and stay shared with the source, while
			// AttachmentPoints gets a new collection of cloned points.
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
				Labels = this.Labels,
				AttachmentPoints = (this.AttachmentPoints == null) ? null : this.AttachmentPoints.Select(attachmentPoint => attachmentPoint.Clone()).ToReadOnlyCollection(),
				Tags = this.Tags,
				Extra = this.Extra.Clone<JObject>(),
			};
		}

		public bool IsEquivalentTo(NotesItemRevisionData other)
		{
			return other != null
				&& other.Id == this.Id
				&& other.Revision == this.Revision
				&& other.DocumentId == this.DocumentId
				&& other.UserTitle == this.UserTitle
				&& other.Content == this.Content
				&& other.Color == this.Color
				&& other.MarkupKind == this.MarkupKind
				&& other.MarkupStyleName == this.MarkupStyleName
				&& other.CreatedDate == this.CreatedDate
				&& other.ModifiedDate == this.ModifiedDate
				&& other.ImportId == this.ImportId
				&& other.Level == this.Level
				&& other.IndicatorKind == this.IndicatorKind
				&& Equivalence.AreSequencesEquivalent(other.Labels, this.Labels)
				&& Equivalence.AreSequencesEquivalent(other.AttachmentPoints, this.AttachmentPoints)
				&& other.Tags.AreEqual(this.Tags)
				&& JToken.DeepEquals(other.Extra, this.Extra);
		}

		public void Validate()
		{
			// Attachment points are validated first, so a bad attachment throws before the tag and
			// label checks; a null collection counts as empty.
			foreach (AttachmentPoint attachmentPoint in this.AttachmentPoints.EmptyIfNull())
			{
				attachmentPoint.Validate();
			}

			if (this.Tags.EmptyIfNull().Where(x => x == null).CountIsAtLeast(1))
			{
				throw new SyncItemException("Tags must not have any null entries");
			}

			// Labels are grouped by Name and any name that appears twice throws; two labels named
			// "x" give a group of count 2. This check runs before each label's own Validate.
			if (this.Labels.EmptyIfNull().GroupBy(labelData => labelData.Name).Where(name => name.Count() > 1).Any())
			{
				throw new SyncItemException("Labels must have unique names.");
			}
			foreach (LabelData labelData in this.Labels.EmptyIfNull())
			{
				labelData.Validate();
			}
		}

		public int GetApproximateJsonByteCount()
		{
			// Each string adds its length plus the quoted property name and punctuation; for
			// example, 11 for docId is 5 letters plus 6. With only Content "hello" set and every
			// other field null or default, the result is 159 + 13 + 5 = 177.
			int totalJsonByteCount = 159; // Some randomish amount to account for non-string properties below

			if (this.DocumentId != null)
				totalJsonByteCount += 11 + this.DocumentId.Length;
			if (this.UserTitle != null)
				totalJsonByteCount += 15 + this.UserTitle.Length;
			if (this.Content != null)
				totalJsonByteCount += 13 + this.Content.Length;
			if (this.Color != null)
				totalJsonByteCount += 20;
			if (this.MarkupKind != NotesItemMarkupKind.Highlight)
				totalJsonByteCount += 31;
			if (this.MarkupStyleName != null)
				totalJsonByteCount += 17 + this.MarkupStyleName.Length;
			if (this.ImportId != null)
				totalJsonByteCount += 14 + this.ImportId.Length;
			if (this.Level != 0)
				totalJsonByteCount += 12;
			if (this.IndicatorKind != NotesItemIndicatorKind.Box)
				totalJsonByteCount += 30;
			if (this.Labels != null)
				totalJsonByteCount += 12 + this.Labels.ToJsonByteCount();
			// Tags add 11, plus each tag's length plus 3, so ["a","bc"] adds 11 + 4 + 5 = 20; tag
			// lengths are read directly, so this expects the null-free tags that Validate
			// enforces.
			if (this.Tags != null)
			{
				totalJsonByteCount += 11;
				totalJsonByteCount += Tags.Sum(tag => 3 + tag.Length);
			}

			// Attachment sizes come from AttachmentPoint.GetApproximateByteCount, and a null
			// collection adds 0.
			totalJsonByteCount += this.AttachmentPoints
				.EmptyIfNull()
				.Sum(x => x.GetApproximateByteCount());

			return totalJsonByteCount;
		}

		public static readonly Guid NotesItemRevisionImportNamespace = new Guid("bd39fb8f-1357-46a8-ba7f-8a9216177cb1");
	}
}

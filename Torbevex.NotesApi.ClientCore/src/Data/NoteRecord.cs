/*
 * Holds one note as a table row with its identity and revision token, creation and modification
 * audit fields, and deleted, trashed and syncing flags. It also holds rich-text and folded
 * content, optional styling ids, and anchors stored both as a JSON string and as nullable
 * per-field columns. Tags and labels are kept as JSON, and a notebook external id, rank and indent
 * sit beside them.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.Core.Data;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	[DebuggerDisplay("NoteId = {NoteId}, ExternalId = {ExternalId}")]
	public sealed class NoteRecord
	{
		/// <summary>
		/// NotebookExternalId starts as an empty string rather than null, but DataAnnotations
		/// Required rejects empty strings by default, so a real id must be assigned before
		/// validation.
		/// </summary>
		public NoteRecord()
		{
			NotebookExternalId = "";
		}

		[Key]
		public long NoteId { get; set; }
		[Required]
		[ExternalId]
		public string ExternalId { get; set; }
		[RevisionToken]
		public string RevisionToken { get; set; }
		[AccountId]
		public string CreatedBy { get; set; }
		[Required]
		[DateTimeUtc]
		public string CreatedDate { get; set; }
		[AccountId]
		public string ModifiedBy { get; set; }
		[DateTimeUtc]
		public string ModifiedDate { get; set; }
		[ImportId]
		public string ImportId { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsTrashed { get; set; }
		public bool IsSyncing { get; set; }
		public NoteKindId Kind { get; set; }
		public string ContentRichText { get; set; }
		public string FoldedContent { get; set; }
		/// <summary>
		/// These ids are nullable, so a note can exist with no indicator, color or style set.
		/// </summary>
		public int? NoteIndicatorId { get; set; }
		public int? NoteColorId { get; set; }
		public int? NoteStyleId { get; set; }
		public string AnchorsJson { get; set; }
		public int? AnchorDataTypeId { get; set; }
		public int? AnchorLanguageId { get; set; }
		public int? AnchorResourceIdId { get; set; }
		public int? AnchorBibleBook { get; set; }
		public int? AnchorWorkflowTemplateIdId { get; set; }
		public int? AnchorWorkflowKeyId { get; set; }
		public int? AnchorGuideSectionId { get; set; }
		public int? AnchorInputIdId { get; set; }
		public string TagsJson { get; set; }
		[Required]
		[StringLength(50)]
		[Ascii]
		public string NotebookExternalId { get; set; }
		public long Rank { get; set; }
		public int Indent { get; set; }
		public string LabelsJson { get; set; }
		public string ClippingTitleRichText { get; set; }
		public string ClippingExcerptRichText { get; set; }
		public RoleId Role { get; set; }
	}
}

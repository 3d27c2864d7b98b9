using System.Collections.Generic;
using System.Linq;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Properties of a note as returned by Get/ListNotes.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteDto : Facility.Core.ServiceDto<NoteDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteDto()
		{
		}

		/// <summary>
		/// The ID of the note.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The revision of the properties of the note.
		/// </summary>
		public string Revision { get; set; }

		/// <summary>
		/// The time when the note was created.
		/// </summary>
		public string Created { get; set; }

		/// <summary>
		/// The time when the note (properties) was last modified.
		/// </summary>
		public string Modified { get; set; }

		/// <summary>
		/// The ID of the user that created the note.
		/// </summary>
		public string CreatedBy { get; set; }

		/// <summary>
		/// The ID of the user that last modified the note (properties).
		/// </summary>
		public string ModifiedBy { get; set; }

		/// <summary>
		/// True if the note is trashed (and can be undone by calling RestoreNote).
		/// </summary>
		public bool? IsTrashed { get; set; }

		/// <summary>
		/// True if the note is permanently deleted (but listed anyway to support syncing deletions).
		/// </summary>
		public bool? IsDeleted { get; set; }

		/// <summary>
		/// The kind of the note.
		/// </summary>
		public NoteKind? NoteKind { get; set; }

		/// <summary>
		/// The note content (or null if not available for the specified fields).
		/// </summary>
		public NoteContentDto Content { get; set; }

		/// <summary>
		/// The style of the note (cannot be null).
		/// </summary>
		public NoteStyleDto Style { get; set; }

		/// <summary>
		/// Anchors associated with the note.
		/// </summary>
		public IReadOnlyList<NoteAnchorDto> Anchors { get; set; }

		/// <summary>
		/// Tags associated with the note.
		/// </summary>
		public IReadOnlyList<NoteTagDto> Tags { get; set; }

		/// <summary>
		/// Placement settings for the note.
		/// </summary>
		public NotePlacementDto Placement { get; set; }

		/// <summary>
		/// Indicates the labels configured on the note.
		/// </summary>
		public IReadOnlyList<NoteLabelDto> Labels { get; set; }

		/// <summary>
		/// An arbitrary value that's intended for use by the application.
		/// </summary>
		public string ImportId { get; set; }

		/// <summary>
		/// Non-null when this note contains information copied from a note in another notebook.
		/// </summary>
		public NoteClippingDto Clipping { get; set; }

		/// <summary>
		/// If the authenticated user has access to this note's notebook, contains the user's role for the notebook.
		/// </summary>
		public Role? Role { get; set; }

		/// <summary>
		/// If it exists, cites which anchor index was most relevant to display on the Bible anchor at hand.
		/// </summary>
		public int? AnchorIndex { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteDto other)
		{
			// other is checked first because every later term reads from it. Scalars and strings
			// compare with ==, strings ordinally and case-sensitively. A nullable matches only
			// when both sides are null or hold the same value, so a null AnchorIndex differs from
			// 0 and a null IsDeleted from false. Content, Style, Placement and Clipping go through
			// AreEquivalentDtos and the three lists through AreEquivalentFieldValues, because ==
			// on an IReadOnlyList compares references only. Every property takes part, so a note
			// read with Content and the same note read without it are not equivalent.
			return other != null &&
				Id == other.Id &&
				Revision == other.Revision &&
				Created == other.Created &&
				Modified == other.Modified &&
				CreatedBy == other.CreatedBy &&
				ModifiedBy == other.ModifiedBy &&
				IsTrashed == other.IsTrashed &&
				IsDeleted == other.IsDeleted &&
				NoteKind == other.NoteKind &&
				Facility.Core.ServiceDataUtility.AreEquivalentDtos(Content, other.Content) &&
				Facility.Core.ServiceDataUtility.AreEquivalentDtos(Style, other.Style) &&
				Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Anchors, other.Anchors) &&
				Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Tags, other.Tags) &&
				Facility.Core.ServiceDataUtility.AreEquivalentDtos(Placement, other.Placement) &&
				Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Labels, other.Labels) &&
				ImportId == other.ImportId &&
				Facility.Core.ServiceDataUtility.AreEquivalentDtos(Clipping, other.Clipping) &&
				Role == other.Role &&
				AnchorIndex == other.AnchorIndex;
		}
	}
}

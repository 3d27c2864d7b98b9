using System;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Indicates a note heading along with additional properties relevant only when listing notes.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteHeadingDto : Facility.Core.ServiceDto<NoteHeadingDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteHeadingDto()
		{
		}

		/// <summary>
		/// The ID of the note.
		/// </summary>
		public string ExternalId { get; set; }

		/// <summary>
		/// The time when the note was created.
		/// </summary>
		public string Created { get; set; }

		/// <summary>
		/// The ID of the user that created the note.
		/// </summary>
		public string CreatedBy { get; set; }

		/// <summary>
		/// An arbitrary value that's intended for use by the application.
		/// </summary>
		public string ImportId { get; set; }

		/// <summary>
		/// The time when the note (properties) was last modified.
		/// </summary>
		[Obsolete]
		public string Modified { get; set; }

		/// <summary>
		/// True if the note is trashed (and can be undone by calling RestoreNote).
		/// </summary>
		public bool? IsTrashed { get; set; }

		/// <summary>
		/// The kind of the note.
		/// </summary>
		public NoteKind? NoteKind { get; set; }

		/// <summary>
		/// If the authenticated user has access to this note's notebook, contains the user's role for the notebook.
		/// </summary>
		public Role? Role { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteHeadingDto other)
		{
			// other is tested first because the remaining terms read its properties. Strings
			// compare ordinally and case-sensitively, and nullable values match only when both are
			// null or equal, so a missing IsTrashed differs from false. The obsolete Modified is
			// still part of equivalence, so two headings differing only there are not equivalent.
			return other != null &&
				ExternalId == other.ExternalId &&
				Created == other.Created &&
				CreatedBy == other.CreatedBy &&
				ImportId == other.ImportId &&
				Modified == other.Modified &&
				IsTrashed == other.IsTrashed &&
				NoteKind == other.NoteKind &&
				Role == other.Role;
		}
	}
}

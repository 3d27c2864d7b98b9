using System.Collections.Generic;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// Event arguments for <see cref="INotesClientRepository.ItemChanged"/>.
	/// </summary>
	public sealed class NotesApiDataChangeEventArgs : FacilitySyncItemChangeEventArgs
	{
		/// <summary>
		/// Creates event data for changes to a note.
		/// </summary>
		/// <param name="noteId">The ID of the note that changed.</param>
		/// <param name="noteFields">The note fields that changed.</param>
		/// <param name="isLocal">True if the change is a local change.</param>
		/// <param name="isSync">True of the change is the result of a sync download.</param>
		public NotesApiDataChangeEventArgs(string noteId, HashSet<NoteField> noteFields, bool isLocal = false, bool isSync = false)
			: base(isLocal, isSync)
		{
			// Only the note members are set here; NotebookId and NotebookFields stay null, which
			// tells a handler what kind of item changed.
			NoteId = noteId;
			NoteFields = noteFields;
		}

		/// <summary>
		/// Creates event data for changes to a notebook.
		/// </summary>
		/// <param name="notebookId">The ID of the notebook that changed.</param>
		/// <param name="notebookFields">The notebook fields that changed.</param>
		/// <param name="isLocal">True if the change is a local change.</param>
		/// <param name="isSync">True of the change is the result of a sync download.</param>
		public NotesApiDataChangeEventArgs(string notebookId, HashSet<NotebookField> notebookFields, bool isLocal = false, bool isSync = false)
			: base(isLocal, isSync)
		{
			// Only the notebook members are set here; NoteId and NoteFields stay null.
			NotebookId = notebookId;
			NotebookFields = notebookFields;
		}

		/// <summary>
		/// The ID of the note that changed.
		/// </summary>
		public string? NoteId { get; }

		/// <summary>
		/// The note fields that changed.
		/// </summary>
		public HashSet<NoteField>? NoteFields { get; }

		/// <summary>
		/// The ID of the notebook that changed.
		/// </summary>
		public string? NotebookId { get; }

		/// <summary>
		/// The notebook fields that changed.
		/// </summary>
		public HashSet<NotebookField>? NotebookFields { get; }
	}
}

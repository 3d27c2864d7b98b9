using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Notebook to move the note into and placement position.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteMoveOperationDto : ServiceDto<NoteMoveOperationDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteMoveOperationDto"/> object.
		/// </summary>
		public NoteMoveOperationDto()
		{
		}

		/// <summary>
		/// Gets or sets the <c>NotebookId</c> field.
		/// The notebook identifier.
		/// </summary>
		public string? NotebookId { get; set; }

		/// <summary>
		/// Gets or sets the <c>ToStart</c> field.
		/// The note placement at notebook. Requests without item selects default which is the end of the notebook.
		/// </summary>
		public bool? ToStart { get; set; }

		/// <summary>
		/// Gets or sets the <c>ToEnd</c> field.
		/// </summary>
		public bool? ToEnd { get; set; }

		/// <summary>
		/// Gets or sets the <c>BeforeNoteId</c> field.
		/// </summary>
		public string? BeforeNoteId { get; set; }

		/// <summary>
		/// Gets or sets the <c>AfterNoteId</c> field.
		/// </summary>
		public string? AfterNoteId { get; set; }

		/// <summary>
		/// Determines whether the two DTOs are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(NoteMoveOperationDto other)
		{
			if (other == null)
				return false;

			if (NotebookId != other.NotebookId)
				return false;
			if (ToStart != other.ToStart)
				return false;
			if (ToEnd != other.ToEnd)
				return false;
			if (BeforeNoteId != other.BeforeNoteId)
				return false;
			if (AfterNoteId != other.AfterNoteId)
				return false;

			return true;
		}
	}
}

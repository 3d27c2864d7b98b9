using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Specifies the notebook and rank of a note or highlight.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NotePlacementDto : ServiceDto<NotePlacementDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NotePlacementDto"/> object.
		/// </summary>
		public NotePlacementDto()
		{
		}

		/// <summary>
		/// Gets or sets the <c>NotebookId</c> field.
		/// The notebook identifier.
		/// </summary>
		public string? NotebookId { get; set; }

		/// <summary>
		/// Gets or sets the <c>Rank</c> field.
		/// The rank of the note compared to the other notes in the notebook.
		/// [Deprecated]: Will be removed in favour of Move endpoint
		/// </summary>
		public long? Rank { get; set; }

		/// <summary>
		/// Gets or sets the <c>Indent</c> field.
		/// The indent level of the note. Acceptable values are 0 through 5.
		/// [Deprecated]: Will be removed in favour of a Move endpoint
		/// </summary>
		public int? Indent { get; set; }

		/// <summary>
		/// Determines whether the two DTOs are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(NotePlacementDto other)
		{
			if (other == null)
				return false;

			if (NotebookId != other.NotebookId)
				return false;
			if (Rank != other.Rank)
				return false;
			if (Indent != other.Indent)
				return false;

			return true;
		}
	}
}

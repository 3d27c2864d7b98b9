using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Holds raw content associated with a note.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteContentDto : Facility.Core.ServiceDto<NoteContentDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteContentDto()
		{
		}

		/// <summary>
		/// The note body.
		/// </summary>
		public string RichText { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteContentDto other)
		{
			// RichText is compared ordinally and case-sensitively, so any formatting difference
			// makes two contents differ, and a null body and an empty one are not equivalent.
			return other != null &&
				RichText == other.RichText;
		}
	}
}

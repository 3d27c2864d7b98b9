using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Indicates clipping information for a note.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteClippingDto : Facility.Core.ServiceDto<NoteClippingDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteClippingDto()
		{
		}

		/// <summary>
		/// The title of the clipped note configured as rich text with embedded runs instead of highlights. When
		/// present, both this clipping title and excerpt will be non-empty.
		/// </summary>
		public string TitleRichText { get; set; }

		/// <summary>
		/// An excerpt of the clipped note configured as rich text with embedded runs instead of highlights. At least
		/// part of the title will match a subset of the excerpt. Usually the beginning of the excerpt is the
		/// beginning of the note and the end of the excerpt matches the end of the title.
		/// </summary>
		public string ExcerptRichText { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteClippingDto other)
		{
			// Rich text is compared with string ==, which is ordinal and case-sensitive, so two
			// clippings differing only in case or whitespace are not equivalent. A null title and
			// an empty one are also not equivalent.
			return other != null &&
				TitleRichText == other.TitleRichText &&
				ExcerptRichText == other.ExcerptRichText;
		}
	}
}

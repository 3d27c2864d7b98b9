/*
 * Lists markup styles for notes; Highlight is the default, value zero.
 */
namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public enum NotesItemMarkupKind
	{
		Highlight,
		Glow,
		Underline,
		DoubleUnderline,
		Custom,
		None
	}
}

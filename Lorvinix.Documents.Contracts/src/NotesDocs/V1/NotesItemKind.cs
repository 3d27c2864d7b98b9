/*
 * Lists what a note attaches to, with None as the default, value zero.
 */
namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public enum NotesItemKind
	{
		None,
		Unattached,
		Reference,
		Headword,
		TextRange,
	}
}

/*
 * Same explicit numbering as the V3 kinds: Reference is 2, Wikipedia is 5.
 */
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public enum NotesItemKind
	{
		Reference = 2,
		Headword = 3,
		TextRange = 4,
		Wikipedia = 5
	}
}

/*
 * Numbers note kinds explicitly from 2, so values 0 and 1 name no kind.
 */
namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public enum NotesItemKind
	{
		Reference = 2,
		Headword = 3,
		TextRange = 4,
		Wikipedia = 5
	}
}

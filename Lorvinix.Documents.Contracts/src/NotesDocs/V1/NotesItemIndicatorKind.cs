/*
 * Lists indicator shapes for notes, ending with a Hidden value.
 */
namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public enum NotesItemIndicatorKind
	{
		Box,
		Exclamation,
		X,
		Question,
		Circle,
		Triangle,
		Star,
		Hidden
	}
}

/*
 * Names four note kinds, pinned to explicit integers 0 through 3.
 */
#pragma warning disable 1591
namespace Torbevex.NotesApi.v1
{
	public enum NoteKindId
	{
		Note = 0,
		Highlight = 1,
		Clipping = 2,
		Response = 3,
	}
}

/*
 * Nine sync item kinds, numbered 0–8: eight Note-prefixed members, then NotebookHeading.
 */
#pragma warning disable 1591
namespace Torbevex.NotesApi.v1
{
	public enum SyncItemKind
	{
		NoteHeading = 0,
		NoteContent = 1,
		NoteStyle = 2,
		NoteAnchors = 3,
		NoteTags = 4,
		NotePlacement = 5,
		NoteLabels = 6,
		NoteClipping = 7,
		NotebookHeading = 8,
	}
}

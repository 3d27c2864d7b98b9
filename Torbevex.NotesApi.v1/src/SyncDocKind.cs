/*
 * Names two sync document kinds with fixed integers 0 and 1.
 */
#pragma warning disable 1591
namespace Torbevex.NotesApi.v1
{
	public enum SyncDocKind
	{
		Note = 0,
		Notebook = 1,
	}
}

// Stands in for Libronix.Globalization.Documents.Portable (outside globalization library): Torbevex.NotesApi.ClientData imports the
// namespace but calls nothing from it, so it holds only an internal marker that lets the using line compile.
namespace Libronix.Globalization.Documents.Portable
{
	internal static class NamespaceMarker
	{
	}
}

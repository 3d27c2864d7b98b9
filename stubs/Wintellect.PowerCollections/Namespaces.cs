// Stands in for Wintellect.PowerCollections (outside collections library): Lorvinix.Documents.Contracts's PassageListsMigrationUtility
// imports the namespace but uses none of its types, so it holds only an internal marker that lets the using
// line compile.
namespace Wintellect.PowerCollections
{
	internal static class NamespaceMarker
	{
	}
}

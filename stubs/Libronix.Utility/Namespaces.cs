// Stands in for namespaces of the outside utility library that the project imports but calls nothing from:
// Libronix.Utility.IfNotNull, .Converters, .Serialization, .Collections and .Xamarin.Api (their used types
// are in the root namespace here). Each holds one internal marker so that its using lines compile.
namespace Libronix.Utility.IfNotNull
{
	internal static class NamespaceMarker
	{
	}
}

namespace Libronix.Utility.Converters
{
	internal static class NamespaceMarker
	{
	}
}

namespace Libronix.Utility.Serialization
{
	internal static class NamespaceMarker
	{
	}
}

namespace Libronix.Utility.Collections
{
	internal static class NamespaceMarker
	{
	}
}

namespace Libronix.Utility.Xamarin.Api
{
	internal static class NamespaceMarker
	{
	}
}

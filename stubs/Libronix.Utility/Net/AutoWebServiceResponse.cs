// Stands in for Libronix.Utility.Net.AutoWebServiceResponse (outside utility library): an optional base of response classes.
namespace Libronix.Utility.Net
{
	/// <summary>
	/// A base for response classes filled by <see cref="AutoWebServiceRequest{T}"/>; responses need not derive from it.
	/// </summary>
	public abstract class AutoWebServiceResponse
	{
	}
}

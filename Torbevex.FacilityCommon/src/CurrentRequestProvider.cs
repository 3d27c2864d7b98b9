using System.Net.Http;

namespace Torbevex.FacilityCommon
{
	/// <summary>
	/// Provides access to the current HTTP request coming in to the server.
	/// </summary>
	public abstract class CurrentRequestProvider
	{
		/// <summary>
		/// Returns the current HTTP request, or null.
		/// </summary>
		public abstract HttpRequestMessage? TryGetCurrentRequest();
	}
}

// Stands in for Facility.Core.Http's HttpServiceUtility (outside library): the default HttpClient of a service client.
using System.Net.Http;

namespace Facility.Core.Http
{
	/// <summary>
	/// Helpers for HTTP service clients.
	/// </summary>
	public static class HttpServiceUtility
	{
		public static HttpClient CreateHttpClient() => new HttpClient();
	}
}

using System;
using System.Net.Http;

namespace Torbevex.NotesApi.ClientCore.BibleWorks
{
	/// <summary>
	/// BaseUrl is required; the other settings are optional.
	/// </summary>
	public sealed class HttpClientBibleWorksImporterSettings
	{
		/// <summary>
		/// The base URL.
		/// </summary>
		public string? BaseUrl { get; set; }

		/// <summary>
		/// Creates the value of the Authorization HTTP header.
		/// </summary>
		public Func<Uri, HttpMethod, string>? AuthorizationHeaderCreator { get; set; }

		/// <summary>
		/// The User-Agent HTTP header.
		/// </summary>
		public string? UserAgentHeader { get; set; }

		/// <summary>
		/// The HTTP client.
		/// </summary>
		/// <remarks>
		/// Consider reusing a single HttpClient instance rather than creating a new one.
		/// </remarks>
		public HttpClient? HttpClient { get; set; }
	}
}

// Stands in for Facility.Core.Http's HttpClientServiceSettings (outside library): where and how a generated HTTP client sends its requests.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Facility.Core.Http
{
	/// <summary>
	/// Settings of an <see cref="HttpClientService"/>.
	/// </summary>
	public sealed class HttpClientServiceSettings
	{
		/// <summary>
		/// The base URI; the mapping paths are added to its path. Defaults to the client's own.
		/// </summary>
		public Uri BaseUri { get; set; }

		public HttpClient HttpClient { get; set; }

		public IReadOnlyList<HttpClientServiceAspect> Aspects { get; set; }
	}
}

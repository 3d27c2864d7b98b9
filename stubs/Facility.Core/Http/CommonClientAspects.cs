// Stands in for Facility.Core.Http's CommonClientAspects (outside library): client aspects that add a User-Agent or any header to every request.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Facility.Core.Http
{
	/// <summary>
	/// Common client aspects.
	/// </summary>
	public static class CommonClientAspects
	{
		public static HttpClientServiceAspect RequestUserAgent(string userAgent) => RequestHeader("User-Agent", userAgent);

		public static HttpClientServiceAspect RequestHeader(string name, string value) => new RequestHeaderAspect(name, value);

		private sealed class RequestHeaderAspect : HttpClientServiceAspect
		{
			public RequestHeaderAspect(string name, string value)
			{
				m_name = name ?? throw new ArgumentNullException(nameof(name));
				m_value = value;
			}

			protected override Task RequestReadyAsyncCore(HttpRequestMessage httpRequest, ServiceDto requestDto, CancellationToken cancellationToken)
			{
				if (m_value != null)
				{
					httpRequest.Headers.Remove(m_name);
					httpRequest.Headers.TryAddWithoutValidation(m_name, m_value);
				}
				return Task.CompletedTask;
			}

			private readonly string m_name;
			private readonly string m_value;
		}
	}
}

/*
 * Stamps each outgoing HTTP request made through a Facility client with a correlation ID header,
 * taking the header name and value from a shared CorrelationIdProvider before passing on to the
 * base aspect.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.FacilityCommon
{
	/// <summary>
	/// An aspect that applies the current correlation ID to HTTP requests.
	/// </summary>
	public sealed class CorrelationIdClientAspect : HttpClientServiceAspect
	{
		public static HttpClientServiceAspect Create(CorrelationIdProvider correlationIdProvider) => new CorrelationIdClientAspect(correlationIdProvider);

		public CorrelationIdClientAspect(CorrelationIdProvider correlationIdProvider)
			=> m_correlationIdProvider = correlationIdProvider;

		protected override Task RequestReadyAsyncCore(HttpRequestMessage httpRequest, ServiceDto? requestDto, CancellationToken cancellationToken)
		{
			// The provider caches its ID after the first call, so all requests through one
			// provider carry the same value.
			httpRequest.Headers.Add(m_correlationIdProvider.CorrelationIdHeaderName, m_correlationIdProvider.GetCorrelationId());
			return base.RequestReadyAsyncCore(httpRequest, requestDto, cancellationToken);
		}

		readonly CorrelationIdProvider m_correlationIdProvider;
	}
}

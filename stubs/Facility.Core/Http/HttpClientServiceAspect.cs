// Stands in for Facility.Core.Http's HttpClientServiceAspect (outside library): a hook that sees each request before it is sent and each response.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Facility.Core.Http
{
	/// <summary>
	/// Sees every HTTP request of a client before it is sent (to add headers, sign it) and every response.
	/// </summary>
	public abstract class HttpClientServiceAspect
	{
		public Task RequestReadyAsync(HttpRequestMessage httpRequest, ServiceDto requestDto, CancellationToken cancellationToken) =>
			RequestReadyAsyncCore(httpRequest, requestDto, cancellationToken);

		public Task ResponseReceivedAsync(HttpResponseMessage httpResponse, ServiceDto requestDto, CancellationToken cancellationToken) =>
			ResponseReceivedAsyncCore(httpResponse, requestDto, cancellationToken);

		protected virtual Task RequestReadyAsyncCore(HttpRequestMessage httpRequest, ServiceDto requestDto, CancellationToken cancellationToken) => Task.CompletedTask;

		protected virtual Task ResponseReceivedAsyncCore(HttpResponseMessage httpResponse, ServiceDto requestDto, CancellationToken cancellationToken) => Task.CompletedTask;
	}
}

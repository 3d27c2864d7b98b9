// Stands in for Facility.Core.Http's ServiceHttpHandlerAspect (outside library): a hook that sees each matched request before the service method runs.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Facility.Core.Http
{
	/// <summary>
	/// Sees every request a handler takes; a response it returns is sent instead of calling the service method.
	/// </summary>
	public abstract class ServiceHttpHandlerAspect
	{
		public Task<HttpResponseMessage> RequestReceivedAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken) =>
			RequestReceivedAsyncCore(httpRequest, cancellationToken);

		public Task ResponseReadyAsync(HttpResponseMessage httpResponse, CancellationToken cancellationToken) =>
			ResponseReadyAsyncCore(httpResponse, cancellationToken);

		protected virtual Task<HttpResponseMessage> RequestReceivedAsyncCore(HttpRequestMessage httpRequest, CancellationToken cancellationToken) =>
			Task.FromResult<HttpResponseMessage>(null);

		protected virtual Task ResponseReadyAsyncCore(HttpResponseMessage httpResponse, CancellationToken cancellationToken) => Task.CompletedTask;
	}
}

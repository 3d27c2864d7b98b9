using System;
using System.Linq;
using System.Net.Http;

namespace Torbevex.FacilityCommon
{
	/// <summary>
	/// Provides access to a correlation ID that can be used to relate HTTP requests across processes.
	/// </summary>
	public sealed class CorrelationIdProvider
	{
		/// <summary>
		/// Creates a correlation ID provider for the given HTTP request.
		/// </summary>
		public CorrelationIdProvider(CurrentRequestProvider currentRequestProvider)
		{
			// The current request is captured once at construction, so one provider instance
			// serves exactly one incoming request.
			var request = currentRequestProvider.TryGetCurrentRequest();
			// The header is read lazily, and only the first value is used. Without an incoming
			// value, a GUID in "N" form (32 hex digits, no dashes) is generated once and then
			// reused.
			m_lazyCorrelationId = new Lazy<string?>(() => (request != null && request.Headers.TryGetValues(CorrelationIdHeaderName, out var headerValues) ? headerValues.FirstOrDefault() : null) ?? Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// Gets the correlation ID.
		/// </summary>
		public string? GetCorrelationId() => m_lazyCorrelationId.Value;

		/// <summary>
		/// Gets the name of the HTTP header that contains the correlation ID.
		/// </summary>
		public string CorrelationIdHeaderName => "Torbevex-Correlation-Id";

		readonly Lazy<string?> m_lazyCorrelationId;
	}
}

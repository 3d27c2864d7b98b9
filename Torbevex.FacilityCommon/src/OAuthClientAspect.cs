using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;
using Libronix.Utility.OAuth;
using Libronix.Utility.Threading;

namespace Torbevex.FacilityCommon
{
	/// <summary>
	/// An aspect that pre-authenticates HTTP requests with an OAuth Authorization header.
	/// </summary>
	public sealed class OAuthClientAspect : HttpClientServiceAspect
	{
		/// <summary>
		/// Creates an aspect to pre-authenticate HTTP requests with a plain text OAuth Authorization header.
		/// </summary>
		public static HttpClientServiceAspect FromPlainTextCredentials(string consumerToken, string consumerSecret, string accessToken, string accessSecret)
		{
			// The plain text header does not depend on the request, so it is computed once and
			// shared by every request.
			var authorizationHeader = OAuthUtility.CreateAuthorizationHeaderValue(consumerToken, consumerSecret, accessToken, accessSecret);
			return new OAuthClientAspect(_ => authorizationHeader);
		}

		/// <summary>
		/// Creates an aspect to pre-authenticate HTTP requests with an HMAC SHA1 Authorization header.
		/// </summary>
		public static HttpClientServiceAspect FromHmacSha1Credentials(string consumerToken, string consumerSecret, string accessToken, string accessSecret) =>
			new OAuthClientAspect(request => OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(request.RequestUri!, request.Method.ToString(), consumerToken, consumerSecret, accessToken, accessSecret));

		/// <inheritdoc />
		protected override Task RequestReadyAsyncCore(HttpRequestMessage request, ServiceDto? requestDto, CancellationToken cancellationToken)
		{
			// The HMAC SHA1 factory signs the request URI and method, so this must run once the
			// request is fully formed.
			var headerValue = m_createHeaderValue(request);
			// An empty or whitespace value leaves any existing Authorization header in place,
			// since Parse would fail on it.
			if (!string.IsNullOrWhiteSpace(headerValue))
				request.Headers.Authorization = AuthenticationHeaderValue.Parse(headerValue);
			// Unlike the correlation aspect, this does not call the base implementation.
			return TaskUtility.Completed;
		}

		private OAuthClientAspect(Func<HttpRequestMessage, string> createHeaderValue) => m_createHeaderValue = createHeaderValue;

		readonly Func<HttpRequestMessage, string> m_createHeaderValue;
	}
}

/*
 * Rejects incoming requests that carry neither a user ID nor a consumer token, answering with a
 * 403 response whose body is a serialized not-authenticated service error. When either value is
 * present, it returns null so the request goes on to later handling.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.FacilityCommon
{
	/// <summary>
	/// An aspect that requires a consumer to be present.
	/// </summary>
	public class RequireConsumerServerAspect : ServiceHttpHandlerAspect
	{
		public static ServiceHttpHandlerAspect Create(TorbevexAuthInfo authInfo, HttpContentSerializer contentSerializer) => new RequireConsumerServerAspect(authInfo, contentSerializer);

		/// <summary>
		/// Initializes a new RequireConsumerServerAspect.
		/// </summary>
		public RequireConsumerServerAspect(TorbevexAuthInfo authInfo, HttpContentSerializer contentSerializer)
		{
			m_authInfo = authInfo;
			m_contentSerializer = contentSerializer;
		}

		protected override async Task<HttpResponseMessage?> RequestReceivedAsyncCore(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			// Either value alone is enough: a user ID with no consumer token passes, and so does a
			// consumer token with no user ID.
			if (!m_authInfo.UserId.HasValue && m_authInfo.ConsumerToken == null)
			{
				return new HttpResponseMessage(HttpStatusCode.Forbidden)
				{
					Content = m_contentSerializer.CreateHttpContent(ServiceErrors.CreateNotAuthenticated(), "application/json"),
				};
			}

			return null;
		}

		readonly TorbevexAuthInfo m_authInfo;
		readonly HttpContentSerializer m_contentSerializer;
	}
}

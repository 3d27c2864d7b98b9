using System;
using System.Linq;
using System.Net;
using Libronix.Utility.OAuth;

namespace Shared.Api
{
	public partial class CoursesAppApi
	{
		private sealed partial class AuthenticatedWebRequestFactory
		{
			/// <summary>
			/// Signs a request (OAuth 1.0, HMAC-SHA1 over its method and URI) when it goes to one of the valid domains or
			/// a subdomain of one; a request to any other host is left unsigned, so the user's credentials go nowhere else.
			/// </summary>
			private HttpWebRequest AddAuthorization(Uri uri, HttpWebRequest request)
			{
				string host = uri.Host;
				if (s_validDomains.Any(domain => string.Equals(host, domain, StringComparison.OrdinalIgnoreCase) || host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase)))
					request.Headers[HttpRequestHeader.Authorization] = OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(uri, request.Method, m_consumerToken, m_consumerSecret, m_accessToken, m_accessSecret);
				return request;
			}
		}
	}
}

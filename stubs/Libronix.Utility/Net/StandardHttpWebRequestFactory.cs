// Stands in for Libronix.Utility.Net.StandardHttpWebRequestFactory (outside utility library): HttpWebRequests with a user agent and shared cookies.
using System;
using System.Net;

namespace Libronix.Utility.Net
{
	public sealed class StandardHttpWebRequestFactory : IHttpWebRequestFactory
	{
		public StandardHttpWebRequestFactory(string userAgent, CookieManager cookieManager)
		{
			m_userAgent = userAgent;
			m_cookieManager = cookieManager;
		}

		public HttpWebRequest CreateHttpWebRequest(Uri uri) => CreateHttpWebRequest(uri, null);

		public HttpWebRequest CreateHttpWebRequest(Uri uri, HttpWebRequestSettings settings)
		{
			var request = WebRequest.CreateHttp(uri);
			request.UserAgent = m_userAgent;
			request.CookieContainer = m_cookieManager?.CookieContainer;
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if (settings?.Method != null)
				request.Method = settings.Method;
			if (settings?.Timeout != null)
				request.Timeout = (int) settings.Timeout.Value.TotalMilliseconds;
			return request;
		}

		readonly string m_userAgent;
		readonly CookieManager m_cookieManager;
	}
}

/*
 * Builds HttpClientServiceSettings for a given base URL from credentials fixed at construction.
 * Each Create call makes a new HttpClient from the supplied handler factory and adds user-agent
 * and Accept-Language aspects, with the language read from the current culture at call time. It
 * adds OAuth HMAC-SHA1 signing only when both the access token and secret are present.
 */
using Facility.Core.Http;
using Torbevex.FacilityCommon;
using Libronix.Globalization;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace Shared.Api
{
	public class ServiceSettingsFactory
	{

		public ServiceSettingsFactory(string userAgent, string consumerToken, string consumerSecret, string accessToken, string accessSecret, Func<HttpMessageHandler> createHttpMessageHandler)
		{
			m_userAgent = userAgent;
			m_consumerToken = consumerToken;
			m_consumerSecret = consumerSecret;
			m_accessToken = accessToken;
			m_accessSecret = accessSecret;
			m_createHttpMessageHandler = createHttpMessageHandler;
		}

		public HttpClientServiceSettings Create(string url)
		{
			string language = Culture.Current.LanguageName.FullName;
			var httpClient = new HttpClient(m_createHttpMessageHandler());
			// Stops the client from sending an Expect: 100-continue header, so request bodies go
			// out without waiting for an interim response.
			httpClient.DefaultRequestHeaders.ExpectContinue = false;
			var aspects = new List<HttpClientServiceAspect>
			{
				CommonClientAspects.RequestUserAgent(m_userAgent),
				CommonClientAspects.RequestHeader("Accept-Language", language)
			};

			// Only the access pair is checked; when either is null, requests go out unsigned.
			if (m_accessToken != null && m_accessSecret != null)
				aspects.Add(OAuthClientAspect.FromHmacSha1Credentials(
						m_consumerToken, m_consumerSecret, m_accessToken, m_accessSecret));

			return new HttpClientServiceSettings
			{
				BaseUri = new Uri(url),
				HttpClient = httpClient,
				Aspects = aspects,
			};
		}

		readonly string m_userAgent;
		readonly string m_consumerToken;
		readonly string m_consumerSecret;
		readonly string m_accessToken;
		readonly string m_accessSecret;
		readonly Func<HttpMessageHandler> m_createHttpMessageHandler;
	}
}

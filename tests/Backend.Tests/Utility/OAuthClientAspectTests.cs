/*
 * Checks the authorization header added by the last aspect of ServiceSettingsFactory's settings.
 * It checks the parameter names in order, the fixed values, and an HMAC-SHA1 signature recomputed
 * by hand from the method, the URI, the sorted query and the OAuth parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Shared.Api;
using Xunit;

namespace Backend.Tests.Utility
{
	public class OAuthClientAspectTests
	{
		[Fact]
		public void HmacSha1HeaderSignsMethodUriAndQuery()
		{
			// The secrets contain a space and an ampersand, so the signing key must carry them
			// percent-encoded.
			var settings = new ServiceSettingsFactory("tests", "ck", "c s", "at", "a&s", () => new HttpClientHandler()).Create("http://127.0.0.1:8080/v1/");
			// The query is out of order and has an encoded space, so the base string must sort a
			// before b and encode %20 again as %2520.
			var request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:8080/v1/notes?b=x%20y&a=1");

			// user agent, accept language, then OAuth
			settings.Aspects.Last().RequestReadyAsync(request, null, CancellationToken.None).GetAwaiter().GetResult();

			var header = request.Headers.Authorization;
			Assert.Equal("OAuth", header.Scheme);
			// Each parameter is split only at its first '=', so '=' padding in the base64
			// signature stays in the value.
			var parameters = header.Parameter.Split(", ").Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => x[1].Trim('"'));
			Assert.Equal(new[] { "oauth_consumer_key", "oauth_nonce", "oauth_signature_method", "oauth_timestamp", "oauth_version", "oauth_token", "oauth_signature" }, parameters.Keys);
			Assert.Equal("ck", parameters["oauth_consumer_key"]);
			Assert.Equal("at", parameters["oauth_token"]);
			Assert.Equal("HMAC-SHA1", parameters["oauth_signature_method"]);

			// RFC 5849 §3.4.1 signature base string, encoded by hand; the key is the encoded secrets joined by '&'
			string signatureBase = "GET&http%3A%2F%2F127.0.0.1%3A8080%2Fv1%2Fnotes&a%3D1%26b%3Dx%2520y%26oauth_consumer_key%3Dck%26oauth_nonce%3D" +
				parameters["oauth_nonce"] + "%26oauth_signature_method%3DHMAC-SHA1%26oauth_timestamp%3D" + parameters["oauth_timestamp"] +
				"%26oauth_token%3Dat%26oauth_version%3D1.0";
			// "c s" encodes to c%20s and "a&s" to a%26s, and the two are joined by '&'.
			using var hmac = new HMACSHA1(Encoding.ASCII.GetBytes("c%20s&a%26s"));
			string expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
			// The header carries the signature percent-encoded, so it is unescaped before the
			// comparison.
			Assert.Equal(expected, Uri.UnescapeDataString(parameters["oauth_signature"]));
		}
	}
}

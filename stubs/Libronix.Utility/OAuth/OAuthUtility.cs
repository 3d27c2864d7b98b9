// Stands in for Libronix.Utility.OAuth.OAuthUtility (outside utility library): OAuth 1.0 Authorization headers (RFC 5849).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Libronix.Utility.OAuth
{
	public static class OAuthUtility
	{
		/// <summary>
		/// The PLAINTEXT header: the signature is the encoded consumer secret and access secret joined by '&amp;'.
		/// It does not depend on the request.
		/// </summary>
		public static string CreateAuthorizationHeaderValue(string consumerToken, string consumerSecret, string accessToken, string accessSecret)
		{
			var parameters = new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>("oauth_consumer_key", consumerToken),
				new KeyValuePair<string, string>("oauth_signature_method", "PLAINTEXT"),
				new KeyValuePair<string, string>("oauth_signature", CreateSigningKey(consumerSecret, accessSecret)),
				new KeyValuePair<string, string>("oauth_version", "1.0"),
			};
			if (accessToken != null)
				parameters.Insert(1, new KeyValuePair<string, string>("oauth_token", accessToken));
			return CreateHeaderValue(parameters);
		}

		/// <summary>
		/// The HMAC-SHA1 header for one request: a fresh nonce and the current time, signed over the method, the
		/// URI and its query parameters (RFC 5849 §3.4).
		/// </summary>
		public static string CreateHmacSha1AuthorizationHeaderValue(Uri uri, string method, string consumerToken, string consumerSecret, string accessToken, string accessSecret)
		{
			string nonce = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
			string timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);

			var oauthParameters = new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>("oauth_consumer_key", consumerToken),
				new KeyValuePair<string, string>("oauth_nonce", nonce),
				new KeyValuePair<string, string>("oauth_signature_method", "HMAC-SHA1"),
				new KeyValuePair<string, string>("oauth_timestamp", timestamp),
				new KeyValuePair<string, string>("oauth_version", "1.0"),
			};
			if (accessToken != null)
				oauthParameters.Add(new KeyValuePair<string, string>("oauth_token", accessToken));

			// all parameters, encoded, sorted by name then value, joined as name=value with '&'
			var allParameters = oauthParameters.Concat(ParseQuery(uri.Query))
				.Select(x => new KeyValuePair<string, string>(Encode(x.Key), Encode(x.Value)))
				.OrderBy(x => x.Key, StringComparer.Ordinal).ThenBy(x => x.Value, StringComparer.Ordinal);
			string normalizedParameters = string.Join("&", allParameters.Select(x => x.Key + "=" + x.Value));

			string baseUri = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + (uri.IsDefaultPort ? "" : ":" + uri.Port.ToString(CultureInfo.InvariantCulture)) + uri.AbsolutePath;
			string signatureBase = method.ToUpperInvariant() + "&" + Encode(baseUri) + "&" + Encode(normalizedParameters);

			using var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(CreateSigningKey(consumerSecret, accessSecret)));
			string signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));

			oauthParameters.Add(new KeyValuePair<string, string>("oauth_signature", signature));
			return CreateHeaderValue(oauthParameters);
		}

		/// <summary>
		/// Percent-encodes per RFC 3986 §2.1: everything but ASCII letters, digits and "-._~", as UTF-8 with upper-case hex.
		/// </summary>
		static string Encode(string value)
		{
			var text = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value ?? ""))
			{
				char ch = (char) b;
				if (ch >= 'A' && ch <= 'Z' || ch >= 'a' && ch <= 'z' || ch >= '0' && ch <= '9' || ch == '-' || ch == '.' || ch == '_' || ch == '~')
					text.Append(ch);
				else
					text.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
			}
			return text.ToString();
		}

		static string CreateSigningKey(string consumerSecret, string accessSecret) => Encode(consumerSecret) + "&" + Encode(accessSecret);

		static string CreateHeaderValue(IEnumerable<KeyValuePair<string, string>> parameters) =>
			"OAuth " + string.Join(", ", parameters.Select(x => Encode(x.Key) + "=\"" + Encode(x.Value) + "\""));

		static IEnumerable<KeyValuePair<string, string>> ParseQuery(string query)
		{
			if (string.IsNullOrEmpty(query) || query == "?")
				yield break;
			foreach (string part in query.TrimStart('?').Split('&'))
			{
				if (part.Length == 0)
					continue;
				int equals = part.IndexOf('=');
				string name = equals == -1 ? part : part.Substring(0, equals);
				string value = equals == -1 ? "" : part.Substring(equals + 1);
				yield return new KeyValuePair<string, string>(Uri.UnescapeDataString(name.Replace('+', ' ')), Uri.UnescapeDataString(value.Replace('+', ' ')));
			}
		}
	}
}

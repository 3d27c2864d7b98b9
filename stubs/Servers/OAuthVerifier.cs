// Part of the stand-in servers (stubs/Servers), standing in for the web services' sign-in check: an OAuth 1.0
// Authorization header (RFC 5849) is valid when it names a known consumer and access token and its signature is
// right: PLAINTEXT (the two secrets) or HMAC-SHA1 (over the method, the URI and its query parameters).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Servers
{
	public static class OAuthVerifier
	{
		/// <summary>
		/// The user whose credentials signed the request, or null if the header is missing or not valid for any of them.
		/// </summary>
		public static ServerUser TryGetUser(string authorizationHeader, string method, Uri uri, IEnumerable<ServerUser> users)
		{
			var parameters = TryParseHeader(authorizationHeader);
			if (parameters == null || !parameters.TryGetValue("oauth_signature", out string signature))
				return null;
			parameters.TryGetValue("oauth_consumer_key", out string consumerToken);
			parameters.TryGetValue("oauth_token", out string accessToken);
			var user = users.FirstOrDefault(x => x.ConsumerToken == consumerToken && x.AccessToken == accessToken);
			if (user == null)
				return null;

			string key = Encode(user.ConsumerSecret) + "&" + Encode(user.AccessSecret);
			parameters.TryGetValue("oauth_signature_method", out string signatureMethod);
			string expected;
			if (signatureMethod == "PLAINTEXT")
			{
				expected = key;
			}
			else if (signatureMethod == "HMAC-SHA1")
			{
				// Only the header's parameters and the URI's query are signed here, and a realm
				// parameter in the header is signed with them. RFC 5849 also signs form-encoded
				// body parameters and leaves realm out.
				var allParameters = parameters.Where(x => x.Key != "oauth_signature").Concat(ParseQuery(uri.Query))
					.Select(x => new KeyValuePair<string, string>(Encode(x.Key), Encode(x.Value)))
					.OrderBy(x => x.Key, StringComparer.Ordinal).ThenBy(x => x.Value, StringComparer.Ordinal);
				string normalizedParameters = string.Join("&", allParameters.Select(x => x.Key + "=" + x.Value));
				string baseUri = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + (uri.IsDefaultPort ? "" : ":" + uri.Port.ToString(CultureInfo.InvariantCulture)) + uri.AbsolutePath;
				string signatureBase = method.ToUpperInvariant() + "&" + Encode(baseUri) + "&" + Encode(normalizedParameters);
				using var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key));
				expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
			}
			else
			{
				// RSA-SHA1, the third signature method of RFC 5849, is refused here like any
				// unknown method.
				return null;
			}
			// Unlike the server RFC 5849 describes, this checks neither oauth_timestamp nor
			// oauth_nonce, so a header that verified once verifies again for the same method and
			// URI.
			return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(signature)) ? user : null;
		}

		static Dictionary<string, string> TryParseHeader(string header)
		{
			if (header == null || !header.StartsWith("OAuth ", StringComparison.OrdinalIgnoreCase))
				return null;
			var parameters = new Dictionary<string, string>(StringComparer.Ordinal);
			foreach (string part in header.Substring(6).Split(','))
			{
				string pair = part.Trim();
				int equals = pair.IndexOf('=');
				if (equals <= 0)
					continue;
				string value = pair.Substring(equals + 1).Trim();
				if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
					value = value.Substring(1, value.Length - 2);
				parameters[Uri.UnescapeDataString(pair.Substring(0, equals).Trim())] = Uri.UnescapeDataString(value);
			}
			return parameters;
		}

		static IEnumerable<KeyValuePair<string, string>> ParseQuery(string query)
		{
			foreach (string part in (query ?? "").TrimStart('?').Split('&'))
			{
				if (part.Length == 0)
					continue;
				int equals = part.IndexOf('=');
				string name = equals == -1 ? part : part.Substring(0, equals);
				string value = equals == -1 ? "" : part.Substring(equals + 1);
				yield return new KeyValuePair<string, string>(Uri.UnescapeDataString(name.Replace('+', ' ')), Uri.UnescapeDataString(value.Replace('+', ' ')));
			}
		}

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
	}
}

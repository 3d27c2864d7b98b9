// Part of the stand-in servers (stubs/Servers): small helpers of the JSON services that are not Facility services
// (preferences sync, user events, note import, resource metadata) for reading requests and making responses.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servers
{
	static class HttpMessages
	{
		public static HttpResponseMessage Json(HttpStatusCode statusCode, JToken body) =>
			new HttpResponseMessage(statusCode) { Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json") };

		public static HttpResponseMessage Error(HttpStatusCode statusCode, ServiceErrorDto error) =>
			new HttpResponseMessage(statusCode) { Content = new StringContent(ServiceJsonUtility.ToJson(error), Encoding.UTF8, "application/json") };

		/// <summary>
		/// The body as a JSON object, or null if it is not one.
		/// </summary>
		public static async Task<JObject> TryReadJsonAsync(HttpRequestMessage request)
		{
			string text = request.Content == null ? "" : await request.Content.ReadAsStringAsync().ConfigureAwait(false);
			try
			{
				return JToken.Parse(text) as JObject;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static HttpResponseMessage BadRequest(string message) => Error(HttpStatusCode.BadRequest, ServiceErrors.CreateInvalidRequest(message));

		/// <summary>
		/// The query parameters of the request, unescaped (the first of each name).
		/// </summary>
		public static Dictionary<string, string> GetQuery(HttpRequestMessage request)
		{
			var parameters = new Dictionary<string, string>(StringComparer.Ordinal);
			foreach (string part in request.RequestUri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = part.IndexOf('=');
				string name = Uri.UnescapeDataString((equals < 0 ? part : part.Substring(0, equals)).Replace('+', ' '));
				if (!parameters.ContainsKey(name))
					parameters[name] = equals < 0 ? "" : Uri.UnescapeDataString(part.Substring(equals + 1).Replace('+', ' '));
			}
			return parameters;
		}
	}
}

// Stands in for the request-building extensions of Libronix.Utility.Net (outside utility library).
using System.Collections.Generic;
using System.Net;
using System.Text;
using Libronix.Utility.Json;

namespace Libronix.Utility.Net
{
	/// <summary>
	/// Fluent changes to a request; each changes the request itself and returns it.
	/// </summary>
	public static class WebServiceRequestUtility
	{
		public static T WithPostMethod<T>(this T request) where T : WebServiceRequestBase => request.WithMethod("POST");

		public static T WithPutMethod<T>(this T request) where T : WebServiceRequestBase => request.WithMethod("PUT");

		public static T WithMethod<T>(this T request, string method) where T : WebServiceRequestBase
		{
			request.Method = method;
			return request;
		}

		/// <summary>
		/// Sends the value as UTF-8 JSON.
		/// </summary>
		public static T WithJsonContent<T>(this T request, object value) where T : WebServiceRequestBase => request.WithJsonContent(value, null);

		public static T WithJsonContent<T>(this T request, object value, JsonOutputSettings settings) where T : WebServiceRequestBase
		{
			request.Content = Encoding.UTF8.GetBytes(JsonUtility.ToJson(value, settings));
			request.ContentType = "application/json; charset=utf-8";
			return request;
		}

		/// <summary>
		/// Sends the body gzip-compressed (Content-Encoding: gzip).
		/// </summary>
		public static T WithContentCompression<T>(this T request) where T : WebServiceRequestBase
		{
			request.CompressContent = true;
			return request;
		}

		/// <summary>
		/// Sends If-None-Match with the given entity tag; null sends none.
		/// </summary>
		public static T WithIfNoneMatch<T>(this T request, string eTag) where T : WebServiceRequestBase
		{
			request.IfNoneMatch = eTag;
			return request;
		}

		/// <summary>
		/// Adds the headers (replacing earlier values of the same names).
		/// </summary>
		public static T WithAdditionalHeaders<T>(this T request, WebHeaderCollection headers) where T : WebServiceRequestBase
		{
			foreach (string name in headers.AllKeys)
			{
				request.AdditionalHeaders.RemoveAll(x => string.Equals(x.Key, name, System.StringComparison.OrdinalIgnoreCase));
				request.AdditionalHeaders.Add(new KeyValuePair<string, string>(name, headers[name]));
			}
			return request;
		}
	}
}

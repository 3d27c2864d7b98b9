// Stands in for Libronix.Utility.Net.AutoWebServiceRequest<T> (outside utility library): a request whose answer fills a response object by status.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility.Json;
using Libronix.Utility.Threading;

namespace Libronix.Utility.Net
{
	/// <summary>
	/// Sends the request and fills a new <typeparamref name="TResponse"/>: the public property named after the
	/// answer's status (any name of the HttpStatusCode value, ignoring case, e.g. OK, NoContent, NotModified)
	/// is set to true when it is a bool, or else to the JSON body read as its type. Each answer header sets the
	/// string property with its name less dashes (e.g. ETag). A status with no property throws
	/// <see cref="WebServiceException"/>.
	/// </summary>
	public sealed class AutoWebServiceRequest<TResponse> : WebServiceRequestBase
	{
		public AutoWebServiceRequest(Uri uri, WebServiceRequestSettings settings)
			: base(uri, settings)
		{
		}

		public TResponse GetResponse() => GetResponseAsync(CancellationToken.None).GetAwaiter().GetResult();

		public TResponse GetResponse(IWorkState workState) => GetResponseAsync(workState?.CancellationToken ?? CancellationToken.None).GetAwaiter().GetResult();

		public async Task<TResponse> GetResponseAsync(CancellationToken cancellationToken)
		{
			using var response = await SendAsync(cancellationToken).ConfigureAwait(false);
			byte[] body = await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);
			return CreateResponse(response, body);
		}

		TResponse CreateResponse(HttpResponseMessage httpResponse, byte[] body)
		{
			var statusCode = httpResponse.StatusCode;
			var properties = typeof(TResponse).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanWrite && x.GetIndexParameters().Length == 0).ToList();
			var statusNames = Enum.GetNames(typeof(HttpStatusCode)).Where(x => (HttpStatusCode) Enum.Parse(typeof(HttpStatusCode), x) == statusCode).ToList();
			var statusProperty = properties.FirstOrDefault(x => statusNames.Any(name => string.Equals(name, x.Name, StringComparison.OrdinalIgnoreCase)));
			string text = Encoding.UTF8.GetString(body);
			if (statusProperty == null)
			{
				throw new WebServiceException("Unexpected answer " + (int) statusCode + " (" + statusCode + ") from " + Method + " " + Uri + ".",
					statusCode, text);
			}

			var response = Activator.CreateInstance<TResponse>();
			if (statusProperty.PropertyType == typeof(bool))
			{
				statusProperty.SetValue(response, true);
			}
			else if (!string.IsNullOrWhiteSpace(text))
			{
				try
				{
					statusProperty.SetValue(response, ReadJson(text, statusProperty.PropertyType));
				}
				catch (Newtonsoft.Json.JsonException ex)
				{
					throw new WebServiceException("Invalid JSON in the answer from " + Method + " " + Uri + ": " + ex.Message, statusCode, text, ex);
				}
			}

			var headers = httpResponse.Headers.Concat(httpResponse.Content.Headers);
			foreach (var header in headers)
			{
				string name = header.Key.Replace("-", "");
				var headerProperty = properties.FirstOrDefault(x => x != statusProperty && x.PropertyType == typeof(string) && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
				headerProperty?.SetValue(response, string.Join(",", header.Value));
			}
			return response;
		}

		static object ReadJson(string text, Type type)
		{
			var serializer = Newtonsoft.Json.JsonSerializer.Create(JsonUtility.CreateSerializerSettings(null, s_inputSettings));
			using var reader = new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(text));
			return serializer.Deserialize(reader, type);
		}

		static readonly JsonInputSettings s_inputSettings = new JsonInputSettings { IgnoresExtraProperties = true };
	}
}

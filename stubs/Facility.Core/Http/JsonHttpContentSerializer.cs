// Stands in for Facility.Core.Http's JsonHttpContentSerializer (outside library): HTTP content as service JSON (application/json).
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Facility.Core.Http
{
	/// <summary>
	/// HTTP content in the JSON form of <see cref="ServiceJsonUtility"/>.
	/// </summary>
	public sealed class JsonHttpContentSerializer : HttpContentSerializer
	{
		public static readonly JsonHttpContentSerializer Instance = new JsonHttpContentSerializer();

		public override string DefaultMediaType => "application/json";

		protected override bool IsSupportedMediaTypeCore(string mediaType) =>
			string.Equals(mediaType, "application/json", StringComparison.OrdinalIgnoreCase) || mediaType.EndsWith("+json", StringComparison.OrdinalIgnoreCase);

		protected override HttpContent CreateHttpContentCore(object content, string mediaType) =>
			new StringContent(ServiceJsonUtility.ToJson(content), Encoding.UTF8, mediaType);

		protected override async Task<ServiceResult<object>> ReadHttpContentAsyncCore(Type objectType, HttpContent content, CancellationToken cancellationToken)
		{
			var json = await content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
			try
			{
				var value = ServiceJsonUtility.FromJson(json, objectType);
				if (value == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("HTTP content is empty or null."));
				return ServiceResult.Success(value);
			}
			catch (JsonException exception)
			{
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"HTTP content is not valid JSON for {objectType.Name}: {exception.Message}"));
			}
		}
	}
}

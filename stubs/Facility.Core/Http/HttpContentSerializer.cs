// Stands in for Facility.Core.Http's HttpContentSerializer (outside library): writes DTOs into HTTP content and reads them back.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Facility.Core.Http
{
	/// <summary>
	/// Writes objects into HTTP content and reads them back; a body that can't be read gives an InvalidRequest error.
	/// </summary>
	public abstract class HttpContentSerializer
	{
		public abstract string DefaultMediaType { get; }

		public HttpContent CreateHttpContent(object content, string mediaType = null) => CreateHttpContentCore(content, mediaType ?? DefaultMediaType);

		public bool IsSupportedMediaType(string mediaType) => mediaType != null && IsSupportedMediaTypeCore(mediaType);

		public async Task<ServiceResult<T>> ReadHttpContentAsync<T>(HttpContent content, CancellationToken cancellationToken = default(CancellationToken))
		{
			var result = await ReadHttpContentAsync(typeof(T), content, cancellationToken).ConfigureAwait(false);
			return result.IsFailure ? ServiceResult.Failure(result.Error) : ServiceResult.Success((T) result.Value);
		}

		public async Task<ServiceResult<object>> ReadHttpContentAsync(Type objectType, HttpContent content, CancellationToken cancellationToken = default(CancellationToken))
		{
			var mediaType = content?.Headers.ContentType?.MediaType;
			if (content == null || mediaType == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("HTTP request or response content is missing its content type."));
			if (!IsSupportedMediaType(mediaType))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"HTTP content type '{mediaType}' is not supported."));
			return await ReadHttpContentAsyncCore(objectType, content, cancellationToken).ConfigureAwait(false);
		}

		protected abstract bool IsSupportedMediaTypeCore(string mediaType);

		protected abstract HttpContent CreateHttpContentCore(object content, string mediaType);

		protected abstract Task<ServiceResult<object>> ReadHttpContentAsyncCore(Type objectType, HttpContent content, CancellationToken cancellationToken);
	}
}

// Stands in for Facility.Core.Http's HttpClientService (outside library): the base of every generated HttpClient*Api; sends a request DTO as HTTP and reads the response DTO or error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Facility.Core.Http
{
	/// <summary>
	/// Sends service requests over HTTP through their <see cref="HttpMethodMapping{TRequest,TResponse}"/>.
	/// </summary>
	public abstract class HttpClientService
	{
		protected HttpClientService(HttpClientServiceSettings settings, Uri defaultBaseUri)
		{
			settings = settings ?? new HttpClientServiceSettings();
			m_httpClient = settings.HttpClient ?? s_defaultHttpClient;
			m_baseUri = settings.BaseUri ?? defaultBaseUri;
			m_aspects = settings.Aspects ?? Array.Empty<HttpClientServiceAspect>();
			// This stub always uses the JSON serializer because its settings have no serializer to
			// choose, unlike Facility.Core, whose HttpClientServiceSettings can name the content
			// serializer a client uses.
			m_contentSerializer = JsonHttpContentSerializer.Instance;
		}

		public Uri BaseUri => m_baseUri;

		/// <summary>
		/// Sends the request: path and query from the URI parameters, headers, JSON body; the status code picks the
		/// response mapping, and a status code without one gives the error in the body (or the status code's error).
		/// </summary>
		protected async Task<ServiceResult<TResponse>> TrySendRequestAsync<TRequest, TResponse>(HttpMethodMapping<TRequest, TResponse> mapping, TRequest request, CancellationToken cancellationToken)
			where TRequest : ServiceDto, new()
			where TResponse : ServiceDto, new()
		{
			if (mapping == null)
				throw new ArgumentNullException(nameof(mapping));
			if (request == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The request must not be null."));
			if (m_baseUri == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The service has no base URI."));

			var validation = mapping.ValidateRequest(request);
			if (validation.IsFailure)
				return ServiceResult.Failure(validation.Error);

			var uriResult = TryCreateRequestUri(mapping.Path, mapping.GetUriParameters(request));
			if (uriResult.IsFailure)
				return ServiceResult.Failure(uriResult.Error);

			using (var httpRequest = new HttpRequestMessage(mapping.HttpMethod, uriResult.Value))
			{
				var body = mapping.GetRequestBody(request);
				if (body != null)
					httpRequest.Content = m_contentSerializer.CreateHttpContent(body);
				foreach (var header in mapping.GetRequestHeaders(request).Where(x => x.Value != null))
				{
					if (!httpRequest.Headers.TryAddWithoutValidation(header.Key, header.Value))
						httpRequest.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
				foreach (var aspect in m_aspects)
					await aspect.RequestReadyAsync(httpRequest, request, cancellationToken).ConfigureAwait(false);

				HttpResponseMessage httpResponse;
				try
				{
					httpResponse = await m_httpClient.SendAsync(httpRequest, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);
				}
				catch (HttpRequestException exception)
				{
					return ServiceResult.Failure(ServiceErrors.CreateServiceUnavailable($"HTTP request failed: {exception.Message}"));
				}
				catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
				{
					return ServiceResult.Failure(new ServiceErrorDto(ServiceErrors.Timeout, "The HTTP request timed out."));
				}

				using (httpResponse)
				{
					foreach (var aspect in m_aspects)
						await aspect.ResponseReceivedAsync(httpResponse, request, cancellationToken).ConfigureAwait(false);

					var responseMapping = mapping.ResponseMappings.FirstOrDefault(x => x.StatusCode == httpResponse.StatusCode);
					if (responseMapping == null)
						return ServiceResult.Failure(await CreateErrorFromHttpResponseAsync(httpResponse, cancellationToken).ConfigureAwait(false));

					object responseBody = null;
					if (responseMapping.ResponseBodyType != null)
					{
						var bodyResult = await m_contentSerializer.ReadHttpContentAsync(responseMapping.ResponseBodyType, httpResponse.Content, cancellationToken).ConfigureAwait(false);
						if (bodyResult.IsFailure)
							return ServiceResult.Failure(new ServiceErrorDto(ServiceErrors.InvalidResponse, bodyResult.Error.Message));
						responseBody = bodyResult.Value;
					}

					var response = responseMapping.CreateResponse(responseBody);
					var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (var header in httpResponse.Headers.Concat(httpResponse.Content?.Headers ?? Enumerable.Empty<KeyValuePair<string, IEnumerable<string>>>()))
						headers[header.Key] = string.Join(",", header.Value);
					return ServiceResult.Success(mapping.SetResponseHeaders(response, headers));
				}
			}
		}

		private ServiceResult<Uri> TryCreateRequestUri(string path, IReadOnlyDictionary<string, string> parameters)
		{
			var queryParameters = parameters.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
			string missing = null;
			var filledPath = s_pathParameter.Replace(path, match =>
			{
				var name = match.Groups[1].Value;
				if (!queryParameters.TryGetValue(name, out var value) || value.Length == 0)
				{
					missing = missing ?? name;
					return "";
				}
				queryParameters.Remove(name);
				return Uri.EscapeDataString(value);
			});
			if (missing != null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired(missing));

			var uriText = new StringBuilder(m_baseUri.AbsoluteUri.TrimEnd('/'));
			uriText.Append(filledPath);
			char separator = '?';
			foreach (var parameter in queryParameters)
			{
				uriText.Append(separator).Append(Uri.EscapeDataString(parameter.Key)).Append('=').Append(Uri.EscapeDataString(parameter.Value));
				separator = '&';
			}
			return ServiceResult.Success(new Uri(uriText.ToString()));
		}

		private async Task<ServiceErrorDto> CreateErrorFromHttpResponseAsync(HttpResponseMessage httpResponse, CancellationToken cancellationToken)
		{
			var statusCode = (int) httpResponse.StatusCode;
			if (statusCode >= 300 && httpResponse.Content?.Headers.ContentType != null && m_contentSerializer.IsSupportedMediaType(httpResponse.Content.Headers.ContentType.MediaType))
			{
				var errorResult = await m_contentSerializer.ReadHttpContentAsync<ServiceErrorDto>(httpResponse.Content, cancellationToken).ConfigureAwait(false);
				if (errorResult.IsSuccess && errorResult.Value.Code != null)
					return errorResult.Value;
			}
			return HttpServiceErrors.CreateErrorForStatusCode(httpResponse.StatusCode, httpResponse.ReasonPhrase);
		}

		private static readonly HttpClient s_defaultHttpClient = HttpServiceUtility.CreateHttpClient();
		private static readonly Regex s_pathParameter = new Regex(@"\{([a-zA-Z_][a-zA-Z0-9_]*)\}", RegexOptions.CultureInvariant);

		private readonly HttpClient m_httpClient;
		private readonly Uri m_baseUri;
		private readonly IReadOnlyList<HttpClientServiceAspect> m_aspects;
		private readonly HttpContentSerializer m_contentSerializer;
	}
}

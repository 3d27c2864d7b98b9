// Stands in for Facility.Core.Http's ServiceHttpHandler (outside library): the base of every generated *HttpHandler; answers an HTTP request by calling the service method its mapping names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Facility.Core.Http
{
	/// <summary>
	/// An HTTP message handler that serves a service: a request matching a method mapping (HTTP method and path under
	/// the root path) becomes a request DTO, the service method runs, and its result becomes the HTTP response.
	/// Requests that no mapping matches go to the inner handler, or get 404 without one.
	/// </summary>
	public abstract class ServiceHttpHandler : DelegatingHandler
	{
		protected ServiceHttpHandler(ServiceHttpHandlerSettings settings)
		{
			settings = settings ?? new ServiceHttpHandlerSettings();
			m_rootPath = (settings.RootPath ?? "").TrimEnd('/');
			m_aspects = settings.Aspects ?? Array.Empty<ServiceHttpHandlerAspect>();
			m_contentSerializer = JsonHttpContentSerializer.Instance;
		}

		/// <summary>
		/// The response to the request, or null if no method of the service takes it.
		/// </summary>
		public abstract Task<HttpResponseMessage> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken);

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var response = await TryHandleHttpRequestAsync(request, cancellationToken).ConfigureAwait(false);
			if (response == null)
			{
				if (InnerHandler != null)
					return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
				response = CreateHttpResponseForError(ServiceErrors.CreateNotFound($"No service method takes {request.Method} {request.RequestUri?.AbsolutePath}."));
			}
			response.RequestMessage = request;
			return response;
		}

		protected Task<HttpResponseMessage> AdaptTask(Task<HttpResponseMessage> task) => task;

		/// <summary>
		/// Handles the request with the service method if the request matches the mapping; null if it doesn't.
		/// </summary>
		protected async Task<HttpResponseMessage> TryHandleServiceMethodAsync<TRequest, TResponse>(HttpMethodMapping<TRequest, TResponse> mapping, HttpRequestMessage httpRequest, Func<TRequest, CancellationToken, Task<ServiceResult<TResponse>>> invokeMethodAsync, CancellationToken cancellationToken)
			where TRequest : ServiceDto, new()
			where TResponse : ServiceDto, new()
		{
			if (mapping == null)
				throw new ArgumentNullException(nameof(mapping));
			if (httpRequest == null)
				throw new ArgumentNullException(nameof(httpRequest));
			if (httpRequest.Method != mapping.HttpMethod)
				return null;
			var pathParameters = TryMatchPath(mapping.Path, httpRequest.RequestUri);
			if (pathParameters == null)
				return null;

			foreach (var aspect in m_aspects)
			{
				var aspectResponse = await aspect.RequestReceivedAsync(httpRequest, cancellationToken).ConfigureAwait(false);
				if (aspectResponse != null)
					return aspectResponse;
			}

			object requestBody = null;
			if (mapping.RequestBodyType != null)
			{
				var bodyResult = await m_contentSerializer.ReadHttpContentAsync(mapping.RequestBodyType, httpRequest.Content, cancellationToken).ConfigureAwait(false);
				if (bodyResult.IsFailure)
					return CreateHttpResponseForError(bodyResult.Error);
				requestBody = bodyResult.Value;
			}

			var request = mapping.CreateRequest(requestBody);
			var uriParameters = ParseQuery(httpRequest.RequestUri.Query);
			foreach (var pathParameter in pathParameters)
				uriParameters[pathParameter.Key] = pathParameter.Value;
			request = mapping.SetUriParameters(request, uriParameters);

			var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (var header in httpRequest.Headers.Concat(httpRequest.Content?.Headers ?? Enumerable.Empty<KeyValuePair<string, IEnumerable<string>>>()))
				headers[header.Key] = string.Join(",", header.Value);
			request = mapping.SetRequestHeaders(request, headers);

			var validation = mapping.ValidateRequest(request);
			if (validation.IsFailure)
				return CreateHttpResponseForError(validation.Error);

			ServiceResult<TResponse> result;
			try
			{
				result = await invokeMethodAsync(request, cancellationToken).ConfigureAwait(false);
			}
			catch (ServiceException exception)
			{
				result = ServiceResult.Failure(exception.Error);
			}
			if (result.IsFailure)
				return CreateHttpResponseForError(result.Error);

			var response = result.Value;
			var responseMapping = mapping.ResponseMappings.FirstOrDefault(x => x.HasMatcher && x.MatchesResponse(response))
				?? mapping.ResponseMappings.FirstOrDefault(x => !x.HasMatcher);
			if (responseMapping == null)
				return CreateHttpResponseForError(ServiceErrors.CreateInternalError("No HTTP response mapping fits the response."));

			var httpResponse = new HttpResponseMessage(responseMapping.StatusCode);
			var responseBody = responseMapping.GetResponseBody(response);
			if (responseBody != null)
				httpResponse.Content = m_contentSerializer.CreateHttpContent(responseBody);
			foreach (var header in mapping.GetResponseHeaders(response).Where(x => x.Value != null))
			{
				if (!httpResponse.Headers.TryAddWithoutValidation(header.Key, header.Value))
					httpResponse.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			foreach (var aspect in m_aspects)
				await aspect.ResponseReadyAsync(httpResponse, cancellationToken).ConfigureAwait(false);
			return httpResponse;
		}

		/// <summary>
		/// The HTTP status code of an error code of this service's own, or null for the standard ones.
		/// </summary>
		protected virtual HttpStatusCode? TryGetCustomHttpStatusCode(string errorCode) => null;

		/// <summary>
		/// The response for an error: its status code (the service's own first, then the standard one, else 500) and the error as the body.
		/// </summary>
		protected HttpResponseMessage CreateHttpResponseForError(ServiceErrorDto error)
		{
			var statusCode = (error.Code == null ? null : TryGetCustomHttpStatusCode(error.Code)) ?? HttpServiceErrors.TryGetHttpStatusCode(error.Code) ?? HttpStatusCode.InternalServerError;
			return new HttpResponseMessage(statusCode) { Content = m_contentSerializer.CreateHttpContent(error) };
		}

		private Dictionary<string, string> TryMatchPath(string mappingPath, Uri requestUri)
		{
			var requestPath = requestUri.AbsolutePath;
			if (!requestPath.StartsWith(m_rootPath, StringComparison.OrdinalIgnoreCase))
				return null;
			var requestSegments = requestPath.Substring(m_rootPath.Length).TrimEnd('/').Split('/');
			var mappingSegments = mappingPath.TrimEnd('/').Split('/');
			if (requestSegments.Length != mappingSegments.Length)
				return null;

			var parameters = new Dictionary<string, string>();
			for (int index = 0; index < mappingSegments.Length; index++)
			{
				var mappingSegment = mappingSegments[index];
				if (mappingSegment.Length > 2 && mappingSegment[0] == '{' && mappingSegment[mappingSegment.Length - 1] == '}')
				{
					if (requestSegments[index].Length == 0)
						return null;
					parameters[mappingSegment.Substring(1, mappingSegment.Length - 2)] = Uri.UnescapeDataString(requestSegments[index]);
				}
				else if (!string.Equals(mappingSegment, requestSegments[index], StringComparison.OrdinalIgnoreCase))
				{
					return null;
				}
			}
			return parameters;
		}

		private static Dictionary<string, string> ParseQuery(string query)
		{
			var parameters = new Dictionary<string, string>();
			foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = pair.IndexOf('=');
				var name = Unescape(equals < 0 ? pair : pair.Substring(0, equals));
				var value = equals < 0 ? "" : Unescape(pair.Substring(equals + 1));
				if (!parameters.ContainsKey(name))
					parameters[name] = value;
			}
			return parameters;
		}

		private static string Unescape(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));

		private readonly string m_rootPath;
		private readonly IReadOnlyList<ServiceHttpHandlerAspect> m_aspects;
		private readonly HttpContentSerializer m_contentSerializer;
	}
}

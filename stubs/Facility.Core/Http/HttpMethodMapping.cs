// Stands in for Facility.Core.Http's HttpMethodMapping (outside library): how one service method maps to an HTTP method, path, query, headers and body.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Facility.Core.Http
{
	/// <summary>
	/// The HTTP form of one service method: method, path (with <c>{param}</c> segments), URI parameters, headers,
	/// request body and the possible responses.
	/// </summary>
	public sealed class HttpMethodMapping<TRequest, TResponse>
		where TRequest : ServiceDto, new()
		where TResponse : ServiceDto, new()
	{
		public HttpMethod HttpMethod { get; }

		public string Path { get; }

		public Type RequestBodyType { get; }

		public IReadOnlyList<HttpResponseMapping<TResponse>> ResponseMappings { get; }

		public ServiceResult ValidateRequest(TRequest request) => m_validateRequest?.Invoke(request) ?? ServiceResult.Success();

		public IReadOnlyDictionary<string, string> GetUriParameters(TRequest request) => m_getUriParameters?.Invoke(request) ?? s_empty;

		public TRequest SetUriParameters(TRequest request, IReadOnlyDictionary<string, string> parameters) =>
			m_setUriParameters == null ? request : m_setUriParameters(request, parameters);

		public IReadOnlyDictionary<string, string> GetRequestHeaders(TRequest request) => m_getRequestHeaders?.Invoke(request) ?? s_empty;

		public TRequest SetRequestHeaders(TRequest request, IReadOnlyDictionary<string, string> headers) =>
			m_setRequestHeaders == null ? request : m_setRequestHeaders(request, headers);

		/// <summary>
		/// The body sent for the request: what <c>GetRequestBody</c> gives, else the request itself; null without a body type.
		/// </summary>
		public object GetRequestBody(TRequest request) =>
			RequestBodyType == null ? null : m_getRequestBody != null ? m_getRequestBody(request) : request;

		/// <summary>
		/// The request made from a body read as <see cref="RequestBodyType"/> (or from nothing, without a body type).
		/// </summary>
		public TRequest CreateRequest(object body) =>
			m_createRequest != null ? m_createRequest(body) : body as TRequest ?? new TRequest();

		public IReadOnlyDictionary<string, string> GetResponseHeaders(TResponse response) => m_getResponseHeaders?.Invoke(response) ?? s_empty;

		public TResponse SetResponseHeaders(TResponse response, IReadOnlyDictionary<string, string> headers) =>
			m_setResponseHeaders == null ? response : m_setResponseHeaders(response, headers);

		/// <summary>
		/// Builds a <see cref="HttpMethodMapping{TRequest,TResponse}"/>.
		/// </summary>
		public sealed class Builder
		{
			public HttpMethod HttpMethod { get; set; }

			public string Path { get; set; }

			public Func<TRequest, ServiceResult> ValidateRequest { get; set; }

			public Func<TRequest, IReadOnlyDictionary<string, string>> GetUriParameters { get; set; }

			public Func<TRequest, IReadOnlyDictionary<string, string>, TRequest> SetUriParameters { get; set; }

			public Type RequestBodyType { get; set; }

			public Func<TRequest, object> GetRequestBody { get; set; }

			public Func<object, TRequest> CreateRequest { get; set; }

			public Func<TRequest, IReadOnlyDictionary<string, string>> GetRequestHeaders { get; set; }

			public Func<TRequest, IReadOnlyDictionary<string, string>, TRequest> SetRequestHeaders { get; set; }

			public List<HttpResponseMapping<TResponse>> ResponseMappings { get; } = new List<HttpResponseMapping<TResponse>>();

			public Func<TResponse, IReadOnlyDictionary<string, string>> GetResponseHeaders { get; set; }

			public Func<TResponse, IReadOnlyDictionary<string, string>, TResponse> SetResponseHeaders { get; set; }

			public HttpMethodMapping<TRequest, TResponse> Build() => new HttpMethodMapping<TRequest, TResponse>(this);
		}

		private HttpMethodMapping(Builder builder)
		{
			HttpMethod = builder.HttpMethod ?? throw new ArgumentException("HttpMethod is required.", nameof(builder));
			Path = builder.Path ?? throw new ArgumentException("Path is required.", nameof(builder));
			RequestBodyType = builder.RequestBodyType;
			ResponseMappings = builder.ResponseMappings.ToList().AsReadOnly();
			m_validateRequest = builder.ValidateRequest;
			m_getUriParameters = builder.GetUriParameters;
			m_setUriParameters = builder.SetUriParameters;
			m_getRequestBody = builder.GetRequestBody;
			m_createRequest = builder.CreateRequest;
			m_getRequestHeaders = builder.GetRequestHeaders;
			m_setRequestHeaders = builder.SetRequestHeaders;
			m_getResponseHeaders = builder.GetResponseHeaders;
			m_setResponseHeaders = builder.SetResponseHeaders;
		}

		private static readonly IReadOnlyDictionary<string, string> s_empty = new Dictionary<string, string>();

		private readonly Func<TRequest, ServiceResult> m_validateRequest;
		private readonly Func<TRequest, IReadOnlyDictionary<string, string>> m_getUriParameters;
		private readonly Func<TRequest, IReadOnlyDictionary<string, string>, TRequest> m_setUriParameters;
		private readonly Func<TRequest, object> m_getRequestBody;
		private readonly Func<object, TRequest> m_createRequest;
		private readonly Func<TRequest, IReadOnlyDictionary<string, string>> m_getRequestHeaders;
		private readonly Func<TRequest, IReadOnlyDictionary<string, string>, TRequest> m_setRequestHeaders;
		private readonly Func<TResponse, IReadOnlyDictionary<string, string>> m_getResponseHeaders;
		private readonly Func<TResponse, IReadOnlyDictionary<string, string>, TResponse> m_setResponseHeaders;
	}
}

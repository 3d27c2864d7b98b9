// Stands in for Facility.Core.Http's HttpResponseMapping (outside library): how one kind of response maps to a status code and body.
using System;
using System.Net;

namespace Facility.Core.Http
{
	/// <summary>
	/// One HTTP form of a response: its status code and body.
	/// </summary>
	public sealed class HttpResponseMapping<TResponse>
		where TResponse : ServiceDto, new()
	{
		public HttpStatusCode StatusCode { get; }

		public Type ResponseBodyType { get; }

		/// <summary>
		/// True if this mapping has its own test of a response (a mapping without one takes the responses no other mapping claims).
		/// </summary>
		public bool HasMatcher => m_matchesResponse != null;

		public bool MatchesResponse(TResponse response) => m_matchesResponse == null || m_matchesResponse(response);

		/// <summary>
		/// The body sent for the response: what <c>GetResponseBody</c> gives, else the response itself; null without a body type.
		/// </summary>
		public object GetResponseBody(TResponse response) =>
			ResponseBodyType == null ? null : m_getResponseBody != null ? m_getResponseBody(response) : response;

		/// <summary>
		/// The response made from a body read as <see cref="ResponseBodyType"/> (or from nothing, without a body type).
		/// </summary>
		public TResponse CreateResponse(object body) =>
			m_createResponse != null ? m_createResponse(body) : body as TResponse ?? new TResponse();

		/// <summary>
		/// Builds a <see cref="HttpResponseMapping{TResponse}"/>.
		/// </summary>
		public sealed class Builder
		{
			public HttpStatusCode StatusCode { get; set; }

			public Type ResponseBodyType { get; set; }

			public Func<TResponse, bool> MatchesResponse { get; set; }

			public Func<TResponse, object> GetResponseBody { get; set; }

			public Func<object, TResponse> CreateResponse { get; set; }

			public HttpResponseMapping<TResponse> Build() => new HttpResponseMapping<TResponse>(this);
		}

		private HttpResponseMapping(Builder builder)
		{
			StatusCode = builder.StatusCode;
			ResponseBodyType = builder.ResponseBodyType;
			m_matchesResponse = builder.MatchesResponse;
			m_getResponseBody = builder.GetResponseBody;
			m_createResponse = builder.CreateResponse;
		}

		private readonly Func<TResponse, bool> m_matchesResponse;
		private readonly Func<TResponse, object> m_getResponseBody;
		private readonly Func<object, TResponse> m_createResponse;
	}
}

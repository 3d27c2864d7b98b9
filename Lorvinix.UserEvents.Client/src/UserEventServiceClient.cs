/*
 * Wraps a JSON web service with two calls: fetching events from the "events" path and posting
 * events to raise to the "raise" path. Each public method, sync or async, builds its request
 * through a private factory and sends it. The request-created hook adds headers to each request.
 * The JSON output settings and authorization string are fixed at construction.
 */
using Libronix.Utility.Json;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lorvinix.UserEvents.Contracts.Json;

namespace Lorvinix.UserEvents.Client
{
    public sealed class UserEventServiceClient : JsonWebServiceClientBase
    {
        /// <summary>
        /// Result of a GetEvents call; ETag holds the server's entity tag, which can be passed back
        /// as the eTag argument for a conditional fetch.
        /// </summary>
        public sealed class GetEventsResponse
        {
            public UserEventsDto OK { get; set; }
            public bool           NotModified  { get; set; }
            public bool           Unauthorized { get; set; }
            public string         ETag         { get; set; }
        }

        public sealed class RaiseEventsResponse
        {
            public bool NoContent    { get; set; }
            public bool Unauthorized { get; set; }
        }

        /// <summary>
        /// settings must not be null, since its JsonOutputSettings is read here and kept for
        /// serializing RaiseEvents bodies; a null authorizationHeader means no Authorization header
        /// is sent.
        /// </summary>
        public UserEventServiceClient(Uri baseUri, UserEventServiceClientSettings settings, string authorizationHeader = null)
            : base(baseUri, settings)
        {
            m_authorizationHeader = authorizationHeader;
            m_jsonOutputSettings = settings.JsonOutputSettings;
        }

        public GetEventsResponse GetEvents(string eTag = null)
        {
            return CreateGetEventsRequest(eTag).GetResponse();
        }

        public Task<GetEventsResponse> GetEventsAsync(string eTag = null, CancellationToken token = default)
        {
            return CreateGetEventsRequest(eTag).GetResponseAsync(token);
        }

        public RaiseEventsResponse RaiseEvents(UserEventsToRaiseDto userEventsToRaise)
        {
            return CreateRaiseEventsRequest(userEventsToRaise).GetResponse();
        }

        public Task<RaiseEventsResponse> RaiseEventsAsync(UserEventsToRaiseDto userEventsToRaise,
                                                          CancellationToken token = default)
        {
            return CreateRaiseEventsRequest(userEventsToRaise).GetResponseAsync(token);
        }

        /// <summary>
        /// Adds the version header to each request passed in; Authorization is added only when a
        /// non-null string was given to the constructor.
        /// </summary>
        protected override void OnRequestCreated(Libronix.Utility.Net.WebServiceRequestBase request)
        {
            var headers = new WebHeaderCollection();
            headers["x-lorvinix-auth-version"] = "1.0";
            if (m_authorizationHeader != null)
            {
                headers["Authorization"] = m_authorizationHeader;
            }
            request.WithAdditionalHeaders(headers);
        }

        /// <summary>
        /// Shared by GetEvents and GetEventsAsync, so both send the same If-None-Match value built
        /// from eTag.
        /// </summary>
        AutoWebServiceRequest<GetEventsResponse> CreateGetEventsRequest(string eTag = null)
        {
            return this
                  .CreateRequest<GetEventsResponse>("events")
                  .WithIfNoneMatch(eTag);
        }

        /// <summary>
        /// Sent as a POST whose body is userEventsToRaise serialized with the settings captured at
        /// construction.
        /// </summary>
        AutoWebServiceRequest<RaiseEventsResponse> CreateRaiseEventsRequest(UserEventsToRaiseDto userEventsToRaise)
        {
            return this
                  .CreateRequest<RaiseEventsResponse>("raise")
                  .WithPostMethod()
                  .WithJsonContent(userEventsToRaise, m_jsonOutputSettings);
        }

        readonly JsonOutputSettings m_jsonOutputSettings;
        readonly string m_authorizationHeader;
    }
}

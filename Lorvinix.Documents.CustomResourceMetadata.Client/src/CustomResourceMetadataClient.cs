/*
 * Calls the user-facing metadata web service for one user's custom resource metadata, community
 * metadata and v1-to-v2 upgrade data. Each operation comes as a blocking method and an async one
 * that share a private Create...Request builder, so each path and its parameters are defined once.
 * Before a request is sent, OnRequestCreated adds the auth-version header and, when one was given,
 * the Authorization header from the constructor. Calls that put a resource id in the path first
 * pass it through ToUrlSafeResourceId, which validates it and swaps ':' for '$'. The nested
 * response classes pair the OK body with boolean flags for other outcomes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Lorvinix.Documents.CustomResourceMetadata.Client.Dtos;
using Libronix.Utility;

namespace Lorvinix.Documents.CustomResourceMetadata.Client
{
    public sealed class CustomResourceMetadataClient : JsonWebServiceClientBase
    {
        /// <summary>
        /// IsLegalId compares this bound against the string length in UTF-16 chars: a 50-char id
        /// passes, and a 51-char id makes ToUrlSafeResourceId throw "invalid resource id".
        /// </summary>
        private static readonly int MaximumIdLength = 50;

        /// <summary>
        /// Set once by the constructor and added unchanged to every request; null means no
        /// Authorization header is added.
        /// </summary>
        private readonly string m_authorizationHeader;

        public CustomResourceMetadataClient(
            Uri baseUri,
            JsonWebServiceClientSettings clientSettings,
            string authorizationHeader = null)
            : base(baseUri, clientSettings)
        {
            m_authorizationHeader = authorizationHeader;
        }

        /// <summary>
        /// limit and offset are nullable paging values placed on the parameter object as given.
        /// </summary>
        public GetMetadataResponse GetMetadata(
            Int32? limit,
            Int32? offset)
        {
            return CreateGetMetadataRequest(limit, offset).GetResponse();
        }

        public Task<GetMetadataResponse> GetMetadataAsync(
            Int32? limit,
            Int32? offset,
            CancellationToken token = default(CancellationToken))
        {
            return CreateGetMetadataRequest(limit, offset).GetResponseAsync(token);
        }

        public GetSpecificResourceMetadataResponse GetSpecificMetadata(string resourceId)
        {
            return CreateGetSpecificMetadataRequest(resourceId).GetResponse();
        }

        /// <summary>
        /// These methods aren't async, so an invalid resourceId throws ArgumentException from the
        /// call itself rather than faulting the returned task; the same holds for the other async
        /// methods that take an id.
        /// </summary>
        public Task<GetSpecificResourceMetadataResponse> GetSpecificMetadataAsync(
            String resourceId,
            CancellationToken token = default(CancellationToken))
        {
            return CreateGetSpecificMetadataRequest(resourceId).GetResponseAsync(token);
        }

        /// <summary>
        /// since defaults to the empty string, not null, so the parameter object always carries a
        /// string.
        /// </summary>
        public GetV1ToV2UpgradeDataResponse GetV1ToV2UpgradeData(
            long maxRevisionNumber,
            string since = "")
        {
            return CreateGetV1ToV2UpgradeDataRequest(maxRevisionNumber, since).GetResponse();
        }

        public Task<GetV1ToV2UpgradeDataResponse> GetV1ToV2UpgradeDataAsync(
            long maxRevisionNumber,
            string since = "",
            CancellationToken token = default(CancellationToken))
        {
            return CreateGetV1ToV2UpgradeDataRequest(maxRevisionNumber, since).GetResponseAsync(token);
        }

        /// <summary>
        /// May change the caller's metadata object: a null Tags is replaced with an empty list
        /// before sending, and the caller sees that change.
        /// </summary>
        public UpdateMetadataResponse UpdateMetadata(
            String resourceId,
            UpdateCustomResourceMetadataDto metadata)
        {
            return CreateUpdateMetadataRequest(resourceId, metadata).GetResponse();
        }

        public Task<UpdateMetadataResponse> UpdateMetadataAsync(
            String resourceId,
            UpdateCustomResourceMetadataDto metadata,
            CancellationToken token = default(CancellationToken))
        {
            return CreateUpdateMetadataRequest(resourceId, metadata).GetResponseAsync(token);
        }

        public GetLatestCommunityMetadataResponse GetLatestCommunityMetadata(string since)
        {
            return CreateGetLatestCommunityMetadataRequest(since).GetResponse();
        }

        public Task<GetLatestCommunityMetadataResponse> GetLatestCommunityMetadataAsync(
            string since,
            CancellationToken token = default(CancellationToken))
        {
            return CreateGetLatestCommunityMetadataRequest(since).GetResponseAsync(token);
        }

        public GetCommunityMetadataResponse GetCommunityMetadata(string resourceId)
        {
            return CreateGetCommunityMetadataRequest(resourceId).GetResponse();
        }

        public Task<GetCommunityMetadataResponse> GetCommunityMetadataAsync(
            String resourceId,
            CancellationToken token = default(CancellationToken))
        {
            return CreateGetCommunityMetadataRequest(resourceId).GetResponseAsync(token);
        }

        #region WebServiceRequestHandler Overrides

        /// <summary>
        /// Runs for each request the base class creates, so every call made through this client
        /// carries these headers; a new collection is built each time.
        /// </summary>
        protected override void OnRequestCreated(WebServiceRequestBase request)
        {
            WebHeaderCollection webHeaders = new WebHeaderCollection();
            webHeaders["x-lorvinix-auth-version"] = "1.0";

            // Only null skips the header; any other string, including an empty one, is set as
            // given.
            if (m_authorizationHeader != null)
            {
                webHeaders["Authorization"] = m_authorizationHeader;
            }

            request.WithAdditionalHeaders(webHeaders);
        }
        #endregion

        #region Request Creation

        private AutoWebServiceRequest<GetMetadataResponse> CreateGetMetadataRequest(
            Int32? limit,
            Int32? offset)
        {
            return this.CreateRequest<GetMetadataResponse>(
                "metadata",
                new
                {
                    limit = limit,
                    offset = offset
                });
        }

        /// <summary>
        /// The {formattedResourceId} placeholder in the path takes the value of the property with
        /// that name; for example "ABC:123" becomes "ABC$123" and the path becomes
        /// metadata/ABC$123.
        /// </summary>
        private AutoWebServiceRequest<GetSpecificResourceMetadataResponse> CreateGetSpecificMetadataRequest(string resourceId)
        {
            string formattedResourceId = ToUrlSafeResourceId(resourceId);
            return
                this.CreateRequest<GetSpecificResourceMetadataResponse>(
                    "metadata/{formattedResourceId}",
                    new
                    {
                        formattedResourceId = formattedResourceId,
                    });
        }

        /// <summary>
        /// The path fixes the segment 1 and embeds maxRevisionNumber; since is not named in the
        /// path and goes as a separate parameter.
        /// </summary>
        private AutoWebServiceRequest<GetV1ToV2UpgradeDataResponse> CreateGetV1ToV2UpgradeDataRequest(
            long maxRevisionNumber,
            string since = "")
        {
            return
                this.CreateRequest<GetV1ToV2UpgradeDataResponse>(
                    "custom/sync/upgradedata/1/{maxRevisionNumber}",
                    new
                    {
                        maxRevisionNumber = maxRevisionNumber,
                        since = since,
                    });
        }

        private AutoWebServiceRequest<UpdateMetadataResponse> CreateUpdateMetadataRequest(
            String resourceId,
            UpdateCustomResourceMetadataDto metadata)
        {
            // The id is validated before the DTO is touched, so a bad id throws without changing
            // metadata.
            string formattedResourceId = ToUrlSafeResourceId(resourceId);
            // With NullValueHandling.Ignore a null Tags would be left out of the JSON, so the
            // empty list makes every PUT send "tags": []. A null metadata throws
            // NullReferenceException here.
            if (metadata.Tags == null)
            {
                metadata.Tags = new ReadOnlyCollection<string>(new List<string>());
            }

            return
                this.CreateRequest<UpdateMetadataResponse>(
                    "metadata/{formattedResourceId}",
                    new
                    {
                        formattedResourceId = formattedResourceId,
                    })
                    .WithPutMethod()
                    .WithJsonContent(metadata);
        }

        /// <summary>
        /// since is passed without validation or rewriting.
        /// </summary>
        private AutoWebServiceRequest<GetLatestCommunityMetadataResponse> CreateGetLatestCommunityMetadataRequest(string since)
        {
            return this.CreateRequest<GetLatestCommunityMetadataResponse>(
                "community/metadata",
                new
                {
                    since = since,
                });
        }

        /// <summary>
        /// Uses the same id validation as the per-user lookup, under the community path.
        /// </summary>
        private AutoWebServiceRequest<GetCommunityMetadataResponse> CreateGetCommunityMetadataRequest(string resourceId)
        {
            string formattedResourceId = ToUrlSafeResourceId(resourceId);
            return
                this.CreateRequest<GetCommunityMetadataResponse>(
                    "community/metadata/{formattedResourceId}",
                    new
                    {
                        formattedResourceId = formattedResourceId,
                    });
        }
        #endregion // Request Creation

        #region Helpers

        /// <summary>
        /// Turns a caller's id into a path segment: null or empty ids fail with their own message,
        /// any other failing id fails with "invalid resource id", and legal ids are returned with
        /// each ':' replaced by '$'.
        /// </summary>
        private static string ToUrlSafeResourceId(string resourceId)
        {
            if (resourceId.IsNullOrEmpty())
            {
                throw new ArgumentException("null or empty resource id");
            }

            if (!IsLegalId(resourceId))
            {
                throw new ArgumentException("invalid resource id");
            }

            //NOTE: colon isn't a legal URL character, so send it as $
            return resourceId.Replace(':', '$');
        }

        /// <summary>
        /// The checks short-circuit in order: emptiness first, then length, then each character.
        /// </summary>
        private static bool IsLegalId(string id)
        {
            return !string.IsNullOrEmpty(id)
                && id.Length <= MaximumIdLength
                && id.ToCharArray().All(IsLegalIdChar);
        }

        /// <summary>
        /// Accepts only ASCII letters, digits and _ : . - { } @; spaces, '/', '$' and non-ASCII
        /// letters fail. Because '$' is never legal input, every '$' in a converted id came from a
        /// ':'.
        /// </summary>
        private static bool IsLegalIdChar(char ch)
        {
            return
                (ch >= 'A' && ch <= 'Z')
                || (ch >= 'a' && ch <= 'z')
                || (ch >= '0' && ch <= '9')
                || ch == '_'
                || ch == ':'
                || ch == '.'
                || ch == '-'
                || ch == '{'
                || ch == '}'
                || ch == '@';
        }
        #endregion // Helpers

        #region Response Classes

        /// <summary>
        /// Each response type pairs the OK body with flags such as NotFound; of these, only the
        /// latest-community response derives from LorvinixAuthenticationWebServiceResponse.
        /// </summary>
        public sealed class GetMetadataResponse
        {
            public CustomResourceMetadataListDto OK { get; set; }

            public bool NotFound { get; set; }
        }

        public sealed class GetSpecificResourceMetadataResponse
        {
            public CustomResourceMetadataDto OK { get; set; }

            public bool NotFound { get; set; }
        }

        public sealed class GetV1ToV2UpgradeDataResponse
        {
            public CustomResourceMetadataV1ToV2UpgradeDataListDto OK { get; set; }

            public bool NotFound { get; set; }
        }

        public sealed class UpdateMetadataResponse
        {
            /// <summary>
            /// The update declares no body, so success shows up as NoContent rather than as an OK
            /// value.
            /// </summary>
            public bool NoContent { get; set; }

            public bool NotFound { get; set; }
        }

        public sealed class GetLatestCommunityMetadataResponse : LorvinixAuthenticationWebServiceResponse
        {
            public GetCommunityMetadataResultDto OK { get; set; }
        }

        public sealed class GetCommunityMetadataResponse
        {
            public CommunityMetadataDto OK { get; set; }

            public bool NotFound { get; set; }

            /// <summary>
            /// Of these responses, only the community lookup by id also exposes BadRequest.
            /// </summary>
            public bool BadRequest { get; set; }
        }
        #endregion // Response Classes
    }
}

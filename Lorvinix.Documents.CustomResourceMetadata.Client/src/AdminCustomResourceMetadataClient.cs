/*
 * Calls the admin endpoints of the metadata web service: two GET queries and one POST batch
 * lookup, each returning a task of a typed response. Each method passes CreateRequest a relative
 * path plus an anonymous object whose property names give the request parameters, then starts the
 * call with GetResponseAsync. A null cancellation token becomes CancellationToken.None, so callers
 * may omit it. The nested response classes set the type of the OK body for each call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Lorvinix.Documents.CustomResourceMetadata.Client.Dtos;

namespace Lorvinix.Documents.CustomResourceMetadata.Client
{
    public sealed class AdminCustomResourceMetadataClient : JsonWebServiceClientBase
    {
        public AdminCustomResourceMetadataClient(
            Uri baseUri,
            JsonWebServiceClientSettings clientSettings)
            : base(baseUri, clientSettings)
        {
        }

        /// <summary>
        /// Every filter is optional and defaults to null; the values go onto the parameter object
        /// unchanged, with no checks here.
        /// </summary>
        public Task<GetMetadataResponse> GetMetadataAsync(
            string userId = null,
            string resourceId = null,
            string milestone = null,
            Int32? limit = null,
            CancellationToken? cancellationToken = null)
        {
            return
                this.CreateRequest<GetMetadataResponse>(
                    "admin/metadata",
                    new
                    {
                        userId = userId,
                        resourceId = resourceId,
                        milestone = milestone,
                        limit = limit,
                    })
                    .GetResponseAsync(cancellationToken ?? CancellationToken.None);
        }

        /// <summary>
        /// Follows the same pattern as GetMetadataAsync against the admin community path, filtering
        /// only by milestone and limit.
        /// </summary>
        public Task<GetCommunityMetadataResponse> GetCommunityMedataAsync(
            string milestone = null,
            Int32? limit = null,
            CancellationToken? cancellationToken = null)
        {
            return
                this.CreateRequest<GetCommunityMetadataResponse>(
                    "admin/community/metadata",
                    new
                    {
                        milestone = milestone,
                        limit = limit,
                    })
                    .GetResponseAsync(cancellationToken ?? CancellationToken.None);
        }

        /// <summary>
        /// Sends the ids with POST in a JSON body rather than as parameters; resourceIds goes
        /// through EmptyIfNull and is wrapped as a ReadOnlyCollection on the request DTO.
        /// </summary>
        public Task<GetCommunityMetadataBatchResponse> GetCommunityMetadataBatchAsync(
            IEnumerable<String> resourceIds,
            CancellationToken? cancellationToken = null)
        {
            return
                this.CreateRequest<GetCommunityMetadataBatchResponse>("admin/community/metadata/batch")
                    .WithPostMethod()
                    .WithJsonContent(
                        new AdminGetCommunityMetadataBatchRequest()
                        {
                            ResourceIds = resourceIds.EmptyIfNull().ToReadOnlyCollection(),
                        })
                    .GetResponseAsync(cancellationToken ?? CancellationToken.None);
        }

        #region Response Classes

        /// <summary>
        /// OK carries the reply body typed for this call; the three response classes differ only in
        /// that type.
        /// </summary>
        public sealed class GetMetadataResponse : LorvinixAuthenticationWebServiceResponse
        {
            #region WebServiceResponse Overrides

            public AdminGetMetadataResultDto OK { get; set; }
            #endregion
        }

        public sealed class GetCommunityMetadataResponse : LorvinixAuthenticationWebServiceResponse
        {
            #region WebServiceResponse Overrides

            public GetCommunityMetadataResultDto OK { get; set; }
            #endregion
        }

        public sealed class GetCommunityMetadataBatchResponse : LorvinixAuthenticationWebServiceResponse
        {
            #region WebServiceResponse Overrides

            public AdminGetCommunityMetadataBatchResult OK { get; set; }
            #endregion
        }
        #endregion
    }
}

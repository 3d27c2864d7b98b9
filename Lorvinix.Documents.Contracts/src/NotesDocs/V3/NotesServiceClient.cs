#region using

using System;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;

#endregion

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    #region NotesServiceClient class

    /// <summary>
    /// Client for talking to the notes service.
    /// </summary>

    public sealed class NotesServiceClient : JsonWebServiceClientBase
    {
        #region NotesServiceClient constructor

        /// <summary>
        /// Creates a client.
        /// </summary>
        public NotesServiceClient(Uri baseUri, JsonWebServiceClientSettings settings) : base(baseUri, settings)
        {
        }
        #endregion

        #region GetNotesItems method

        /// <summary>
        /// Returns requested notes items.
        /// </summary>
        /// <param name="getItemsRequest">The request.</param>
        /// <param name="state">The work state.</param>
        public GetNotesItemsResponse GetNotesItems(GetNotesItemsRequest getItemsRequest, Libronix.Utility.Threading.IWorkState state)
        {
            // Fetching items uses POST with a JSON body rather than a GET with query parameters.
            return CreateRequest<GetNotesItemsResponse>("items/get").WithPostMethod().WithJsonContent(getItemsRequest).GetResponse(state);
        }

        /// <summary>
        /// Response for <see cref="GetNotesItems"/>.
        /// </summary>
        public sealed class GetNotesItemsResponse
        {
            /// <summary>
            /// Results of the request.
            /// </summary>
            public GetNotesItemsResult OK { get; set; }
        }
        #endregion

        #region CreateNotesItems method

        /// <summary>
        /// Creates notes items.
        /// </summary>
        /// <param name="createNotesItemsRequest">The request.</param>
        /// <param name="state">The work state.</param>
        public CreateNotesItemsResponse CreateNotesItems(CreateNotesItemsRequest createNotesItemsRequest, Libronix.Utility.Threading.IWorkState state)
        {
            // Only item creation asks for content compression, since its request body carries full
            // item data and can be large.
            return CreateRequest<CreateNotesItemsResponse>("items").
                    WithPostMethod().
                    WithContentCompression().
                    WithJsonContent(createNotesItemsRequest).
                    GetResponse(state);
        }

        /// <summary>
        /// Response for <see cref="CreateNotesItems"/>.
        /// </summary>
        public sealed class CreateNotesItemsResponse
        {
            /// <summary>
            /// Results of the request.
            /// </summary>
            public Boolean OK { get; set; }
        }
        #endregion

        #region GetUpgradeData method

        /// <summary>
        /// Returns data indicating which documents need to be upgraded.
        /// </summary>
        /// <param name="milestone">Try to get all data since this milestone ID, or <c>null</c> to get data if any.</param>
        /// <param name="state">The work state.</param>
        public GetUpgradeDataResponse GetUpgradeData(String milestone, Libronix.Utility.Threading.IWorkState state)
        {
            // The milestone is sent as a query value; when it is null, the call asks for upgrade
            // data without a starting point. The request uses the default method, since no POST
            // method is set.
            return CreateRequest<GetUpgradeDataResponse>("docs/sync/upgradedata", new { milestone }).GetResponse(state);
        }

        /// <summary>
        /// Response for <see cref="GetUpgradeData"/>.
        /// </summary>
        public sealed class GetUpgradeDataResponse
        {
            /// <summary>
            /// Upgrade data.
            /// </summary>
            public NotesUpgradeData OK { get; set; }
        }
        #endregion
    }
    #endregion
}

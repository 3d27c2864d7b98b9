/*
 * A base client for an item-revision JSON service, generic over the revision payload type. It
 * posts JSON requests to fetch or create revisions and passes the caller's IWorkState through to
 * GetResponse.
 */
namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    using Libronix.Utility;
    using Libronix.Utility.Json.Web;
    using Libronix.Utility.Net;
    using Libronix.Utility.Threading;
    using System;

    public abstract class ItemRevisionServiceClient<TItemRevisionData> : JsonWebServiceClientBase
    {
        protected ItemRevisionServiceClient(Uri baseUri, JsonWebServiceClientSettings clientSettings) : base(baseUri, clientSettings)
        {
        }

        public GetItemRevisionsResponse GetItemRevisions(GetItemRevisionsRequest getItemRevisionsRequest, IWorkState state)
        {
            // This is a POST to items/get with the request serialized as the JSON body, and Ok
            // carries the typed result.
            return base.CreateRequest<GetItemRevisionsResponse>("items/get").WithPostMethod().WithJsonContent(getItemRevisionsRequest).GetResponse(state);
        }

        public CreateItemRevisionsResponse CreateItemRevisions(CreateItemRevisionsRequest<TItemRevisionData> createItemRevisionsRequest, IWorkState state)
        {
            // This posts to items with the body compressed. CreateItemRevisionsResponse exposes
            // only the NoContent flag.
            return base.CreateRequest<CreateItemRevisionsResponse>("items").WithPostMethod().WithContentCompression().WithJsonContent(createItemRevisionsRequest).GetResponse(state);
        }

        public sealed class GetItemRevisionsResponse
        {
            public GetItemRevisionsResult<TItemRevisionData> Ok { get; set; }
        }

        public sealed class CreateItemRevisionsResponse
        {
            public bool NoContent { get; set; }
        }
    }
}

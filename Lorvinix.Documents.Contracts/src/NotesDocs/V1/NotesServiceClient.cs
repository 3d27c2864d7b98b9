/*
 * Client for the notes web service. It POSTs JSON requests to paths relative to the base URI and
 * returns typed responses, passing the work state through to each request.
 */
using System;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Libronix.Utility.Threading;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    public sealed class NotesServiceClient : JsonWebServiceClientBase
    {
        public NotesServiceClient(Uri baseUri, JsonWebServiceClientSettings settings)
            : base(baseUri, settings)
        {
        }

        public GetNotesItemsResponse GetNotesItems(GetNotesItemsRequest getItemsRequest, IWorkState state)
        {
            return CreateRequest<GetNotesItemsResponse>("items/get").WithPostMethod().WithJsonContent(getItemsRequest).GetResponse(state);
        }

        public CreateNotesItemsResponse CreateNotesItems(CreateNotesItemsRequest createNotesItemsRequest, IWorkState state)
        {
            // Unlike the get call, the create call sends its body with content compression.
            return CreateRequest<CreateNotesItemsResponse>("items").WithPostMethod().WithContentCompression().WithJsonContent(createNotesItemsRequest).GetResponse(state);
        }

        /// <summary>
        /// The result sits in the OK property, whereas the create response carries only a bool
        /// there.
        /// </summary>
        public sealed class GetNotesItemsResponse
        {
            public GetNotesItemsResult OK { get; set; }
        }

        public sealed class CreateNotesItemsResponse
        {
            public bool OK { get; set; }
        }
    }
}

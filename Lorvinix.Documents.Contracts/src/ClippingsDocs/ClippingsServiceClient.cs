/*
 * Sends clippings item requests to a JSON web service and returns its replies as small response
 * types. Each call posts a JSON body to a path relative to the base URI and passes the given work
 * state to the request.
 */
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Libronix.Utility.Threading;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	/// <summary>
	/// Client for the Clippings Document API.
	/// </summary>
	public sealed class ClippingsServiceClient : JsonWebServiceClientBase
	{
		public ClippingsServiceClient(System.Uri baseUri, JsonWebServiceClientSettings settings) :
			base(baseUri, settings)
		{
		}

		public GetClippingsItemsResponse GetClippingsItems(GetClippingsItemsRequest getItemsRequest, IWorkState state)
		{
			// Reads also use POST, because the list of wanted items travels in the JSON body.
			return CreateRequest<GetClippingsItemsResponse>("items/get")
				.WithPostMethod()
				.WithJsonContent(getItemsRequest)
				.GetResponse(state);
		}

		/// <summary>
		/// Unlike the get call, this one compresses its request body, which carries whole item
		/// revisions.
		/// </summary>
		public CreateClippingsItemsResponse CreateClippingsItems(CreateClippingsItemsRequest createClippingsItemsRequest, IWorkState state)
		{
			return CreateRequest<CreateClippingsItemsResponse>("items")
				.WithPostMethod()
				.WithContentCompression()
				.WithJsonContent(createClippingsItemsRequest)
				.GetResponse(state);
		}

		public sealed class GetClippingsItemsResponse
		{
			public GetClippingsItemsResult OK{ get; set; }
		}

		public sealed class CreateClippingsItemsResponse
		{
			public bool NoContent{ get; set; }
		}
	}
}

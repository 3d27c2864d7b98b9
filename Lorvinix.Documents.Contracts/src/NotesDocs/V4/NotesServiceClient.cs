/*
 * Typed client for the notes web service, built on JsonWebServiceClientBase. Each method builds a
 * request relative to the base URI, sends it with the caller's IWorkState and parses a response
 * whose OK property holds the result.
 */
using System;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Libronix.Utility.Threading;
using Lorvinix.Documents.Contracts.NotesDocs.V3;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesServiceClient : JsonWebServiceClientBase
	{
		public sealed class GetNotesItemsResponse
		{
			public GetNotesItemsResult OK { get; set; }
		}

		public NotesServiceClient(Uri baseUri, JsonWebServiceClientSettings settings) : base(baseUri, settings)
		{
		}

		public GetNotesItemsResponse GetNotesItems(GetNotesItemsRequest getItemsRequest, IWorkState state)
		{
			return CreateRequest<GetNotesItemsResponse>("items/get")
				.WithPostMethod()
				.WithJsonContent(getItemsRequest)
				.GetResponse(state);
		}

		public sealed class CreateNotesItemsResponse
		{
			public bool OK { get; set; }
		}

		public CreateNotesItemsResponse CreateNotesItems(CreateNotesItemsRequest createNotesItemsRequest, IWorkState state)
		{
			// Posts to items with content compression turned on; the response's OK is a bool, not
			// a result object.
			return CreateRequest<CreateNotesItemsResponse>("items")
				.WithPostMethod()
				.WithContentCompression()
				.WithJsonContent(createNotesItemsRequest)
				.GetResponse(state);
		}

		public sealed class GetUpgradeDataResponse
		{
			public NotesUpgradeData OK { get; set; }
		}

		public GetUpgradeDataResponse GetUpgradeData(string milestone, IWorkState state)
		{
			// The milestone is passed as the anonymous object's value, and no POST method or JSON
			// body is set here.
			return CreateRequest<GetUpgradeDataResponse>("docs/sync/upgradedata", new { milestone = milestone }).GetResponse(state);
		}
	}
}

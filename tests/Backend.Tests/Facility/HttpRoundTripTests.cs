/*
 * Each test sends one call through a generated HTTP client into the matching generated HTTP
 * handler, which hands it to a ServiceDouble and carries the double's answer back, all inside one
 * process. Over points the client's HttpClient at the handler. HandlerSettings gives the handler
 * the /api/v1 root that the client's base URI also ends in. The requests list receives whatever
 * argument reached the double, so each test compares the DTO that arrived with the one sent, and
 * the returned value with the one the double gave.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.DataTypesApi.v1;
using Torbevex.DataTypesApi.v1.Http;
using Torbevex.GuidedLearningApi.v1;
using Torbevex.GuidedLearningApi.v1.Http;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;
using Xunit;
using static Backend.Tests.Facility.InProcessHttp;
using SyncApi = Torbevex.GuidedLearningApi.Sync.v1;

namespace Backend.Tests.Facility
{
	public class HttpRoundTripTests
	{
		[Fact]
		public async Task DataTypesGetDataTypeGoesThroughPath()
		{
			var requests = new List<object>();
			// The responder ignores the method name and the request and answers every call with
			// the same success, while the list records the first argument of each call.
			var api = ServiceDouble<IDataTypesApi>.Create((method, request) =>
				ServiceResult.Success(new GetDataTypeResponseDto { DataType = new DataTypeDto { Name = "bible+nrsv", Alias = "NRSV" } }), requests);
			var client = new HttpClientDataTypesApi(Over(new DataTypesApiHttpHandler(api, HandlerSettings)));

			// The name holds a slash, and the assertions check that it reaches the double
			// unchanged along with the language and the flag.
			var result = await client.GetDataTypeAsync(new GetDataTypeRequestDto { Name = "bible+nrsv/x", Language = "en", RichTextXmlField = true }, CancellationToken.None);

			// Assert.Single fails if the double was reached zero times or more than once.
			var received = Assert.IsType<GetDataTypeRequestDto>(Assert.Single(requests));
			Assert.Equal("bible+nrsv/x", received.Name);
			Assert.Equal("en", received.Language);
			Assert.True(received.RichTextXmlField);
			Assert.Equal("NRSV", result.Value.DataType.Alias);
		}

		[Fact]
		public async Task GuidedLearningGetTemplatesCarriesQueryAndHeaders()
		{
			var requests = new List<object>();
			var api = ServiceDouble<IGuidedLearningApi>.Create((method, request) => ServiceResult.Success(new GetTemplatesResponseDto
			{
				Templates = new[] { new GuidedLearningTemplateDto { Token = "t1", Title = "Psalms" } },
				Next = "n2",
				ETag = "\"v2\"",
			}), requests);
			var client = new HttpClientGuidedLearningApi(Over(new GuidedLearningApiHttpHandler(api, HandlerSettings)));

			// Next holds a space, '&' and '=', and both ETag-like values carry quote marks; the
			// test expects every one to arrive exactly as sent.
			var result = await client.GetTemplatesAsync(new GetTemplatesRequestDto { Limit = 10, Next = "n 1&x=y", Tokens = "a,b", IfNoneMatch = "\"v1\"" }, CancellationToken.None);

			var received = Assert.IsType<GetTemplatesRequestDto>(Assert.Single(requests));
			Assert.Equal(10, received.Limit);
			Assert.Equal("n 1&x=y", received.Next);
			Assert.Equal("a,b", received.Tokens);
			Assert.Equal("\"v1\"", received.IfNoneMatch);
			Assert.Equal("Psalms", Assert.Single(result.Value.Templates).Title);
			Assert.Equal("n2", result.Value.Next);
			Assert.Equal("\"v2\"", result.Value.ETag);
			// The double never set NotModified, so it must come back null, not false.
			Assert.Null(result.Value.NotModified);
		}

		[Fact]
		public async Task GuidedLearningNotModifiedComesBackAsNotModified()
		{
			var api = ServiceDouble<IGuidedLearningApi>.Create((method, request) =>
				ServiceResult.Success(new GetTemplatesResponseDto { NotModified = true, ETag = "\"v1\"" }), new List<object>());
			var client = new HttpClientGuidedLearningApi(Over(new GuidedLearningApiHttpHandler(api, HandlerSettings)));

			var result = await client.GetTemplatesAsync(new GetTemplatesRequestDto { IfNoneMatch = "\"v1\"" }, CancellationToken.None);

			Assert.True(result.Value.NotModified);
			Assert.Null(result.Value.Templates);
		}

		[Fact]
		public async Task GuidedLearningSyncCreateDocumentComesBackCreated()
		{
			var requests = new List<object>();
			var api = ServiceDouble<SyncApi.IGuidedLearningSyncApi>.Create((method, request) => ServiceResult.Success(new SyncApi.CreateDocumentResponseDto
			{
				Created = new SyncApi.DocumentInfoDto { Id = "doc1", Version = 3 },
				Location = "/sync/docs/doc1",
			}), requests);
			var client = new SyncApi.Http.HttpClientGuidedLearningSyncApi(Over(new SyncApi.Http.GuidedLearningSyncApiHttpHandler(api, HandlerSettings)));

			var result = await client.CreateDocumentAsync(new SyncApi.CreateDocumentRequestDto { ServerId = "s1", ClientId = "c1", TemplateToken = "tok", TemplateVersion = "2" }, CancellationToken.None);

			var received = Assert.IsType<SyncApi.CreateDocumentRequestDto>(Assert.Single(requests));
			Assert.Equal(("s1", "c1", "tok", "2"), (received.ServerId, received.ClientId, received.TemplateToken, received.TemplateVersion));
			// The double left Existing unset, and it must stay null after the round trip.
			Assert.Null(result.Value.Existing);
			Assert.Equal(3, result.Value.Created.Version);
			Assert.Equal("/sync/docs/doc1", result.Value.Location);
		}

		[Fact]
		public async Task NotesGetNotesCarriesPerItemResults()
		{
			var requests = new List<object>();
			// Results mixes a success and a failure, and each must keep its own kind in the same
			// position.
			var api = ServiceDouble<INotesApi>.Create((method, request) => ServiceResult.Success(new GetNotesResponseDto
			{
				Results = new[] { ServiceResult.Success(new NoteDto { Id = "n1", NoteKind = NoteKind.Highlight }), ServiceResult.Failure(ServiceErrors.CreateNotFound("n2")) },
			}), requests);
			var client = new HttpClientNotesApi(Over(new NotesApiHttpHandler(api, HandlerSettings)));

			var result = await client.GetNotesAsync(new GetNotesRequestDto { Ids = new[] { "n1", "n2" } }, CancellationToken.None);

			Assert.Equal(new[] { "n1", "n2" }, Assert.IsType<GetNotesRequestDto>(Assert.Single(requests)).Ids);
			Assert.Equal(NoteKind.Highlight, result.Value.Results[0].Value.NoteKind);
			Assert.Equal(ServiceErrors.NotFound, result.Value.Results[1].Error.Code);
		}

		[Fact]
		public async Task NotesSyncUpFailureComesBackAsTheSameError()
		{
			var error = SyncErrors.CreateWrongServerId();
			// The cast turns the non-generic failure into a ServiceResult<SyncUpResponseDto>, the
			// exact type that the double's reflected Task.FromResult call is made for.
			var api = ServiceDouble<INotesApi>.Create((method, request) => (ServiceResult<SyncUpResponseDto>) ServiceResult.Failure(error), new List<object>());
			var client = new HttpClientNotesApi(Over(new NotesApiHttpHandler(api, HandlerSettings)));

			var result = await client.SyncUpAsync(new SyncUpRequestDto { ServerId = "old", ClientId = "c1", Schema = 6, Items = new SyncItemDto[0] }, CancellationToken.None);

			Assert.True(result.IsFailure);
			// The error is compared by content, since the client gets a new object rebuilt from
			// the response.
			Assert.True(error.IsEquivalentTo(result.Error));
		}
	}
}

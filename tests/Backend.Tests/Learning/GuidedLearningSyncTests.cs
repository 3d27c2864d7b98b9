using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Backend.Tests.Facility;
using Facility.Core;
using Libronix.Utility.Threading;
using Lorvinix.Sync.Client;
using Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.Sync.v1.Http;
using Xunit;
using static Backend.Tests.Learning.LearningHost;

namespace Backend.Tests.Learning
{
	public class GuidedLearningSyncTests
	{
		[Fact]
		public async Task PlanHeadingAndProgressGoThroughTheSyncServerToAnotherDevice()
		{
			var settings = InProcessHttp.Over(new GuidedLearningSyncApiHttpHandler(new SyncServerDouble(), InProcessHttp.HandlerSettings));
			using var phone = new LearningHost();
			using var tablet = new LearningHost();
			foreach (var host in new[] { phone, tablet })
			{
				host.Templates.Add(Template("psalms", "2024-01-01T00:00:00Z", Screens("1", "2", "3")));
				await host.ValueAsync("updateTemplates", "{}");
			}
			var planId = (string) (await phone.ValueAsync("createPlan", "{\"templateToken\":\"psalms\",\"title\":\"Morning Psalms\"}"))["planData"]["id"];
			await phone.ValueAsync("savePlanProgress", "{\"planId\":\"" + planId + "\",\"progress\":{\"currentScreenIndex\":2,\"completedScreens\":[true,true,false],\"elapsedSeconds\":300}}");

			await phone.Manager.CreateSyncClient(settings, null).SyncAsync(SyncPurpose.Normal, default, WorkState.None);
			await tablet.Manager.CreateSyncClient(settings, null).SyncAsync(SyncPurpose.Normal, default, WorkState.None);

			var plan = (await tablet.ValueAsync("getPlanData", "{\"planId\":\"" + planId + "\"}"))["planData"];
			Assert.Equal("Morning Psalms", (string) plan["title"]);
			Assert.Equal("{\"completedScreens\":[true,true,false],\"currentScreenIndex\":2,\"elapsedSeconds\":300}", plan["progress"].ToString(Newtonsoft.Json.Formatting.None));
		}

		/// <summary>
		/// An in-memory guided-learning sync server: documents, items by revision, and the results
		/// of each client's uploads until its next sync down.
		/// </summary>
		sealed class SyncServerDouble : IGuidedLearningSyncApi
		{
			public Task<ServiceResult<GetServerIdResponseDto>> GetServerIdAsync(GetServerIdRequestDto request, CancellationToken cancellationToken) =>
				Task.FromResult(ServiceResult.Success(new GetServerIdResponseDto { ServerId = "server" }));

			public Task<ServiceResult<CreateDocumentResponseDto>> CreateDocumentAsync(CreateDocumentRequestDto request, CancellationToken cancellationToken)
			{
				var existing = m_documents.FirstOrDefault(x => x.Value.ExternalId == request.ExternalId).Key;
				var docId = existing ?? "doc" + (m_documents.Count + 1);
				m_documents[docId] = request;
				var info = new DocumentInfoDto { Id = docId, Version = ++m_revision };
				return Task.FromResult(ServiceResult.Success(existing != null ? new CreateDocumentResponseDto { Existing = info } : new CreateDocumentResponseDto { Created = info }));
			}

			public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
			{
				var upload = new UploadResultDto { Id = "upload" + (m_uploads.Count + 1), Success = new List<SuccessfulItemDto>() };
				foreach (var item in request.Items)
				{
					item.Version = ++m_revision;
					item.Epoch = 1;
					if (item.Heading != null)
					{
						var document = m_documents[item.Id];
						(item.Heading.TemplateToken, item.Heading.TemplateVersion, item.Heading.ExternalId) = (document.TemplateToken, document.TemplateVersion, document.ExternalId);
					}
					m_items[item.Id] = item;
					((List<SuccessfulItemDto>) upload.Success).Add(new SuccessfulItemDto { Id = item.Id, Version = item.Version, Epoch = 1 });
				}
				m_uploads.Add((request.ClientId, upload));
				return Task.FromResult(ServiceResult.Success(new SyncUpResponseDto { UploadId = upload.Id }));
			}

			public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken)
			{
				var since = request.Since == null ? 0 : long.Parse(request.Since);
				var uploads = m_uploads.Where(x => x.ClientId == request.ClientId).Select(x => x.Upload).ToList();
				m_uploads.RemoveAll(x => x.ClientId == request.ClientId);
				return Task.FromResult(ServiceResult.Success(new SyncDownResponseDto { Milestone = m_revision.ToString(), Items = m_items.Values.Where(x => x.Version > since).ToList(), Uploads = uploads }));
			}

			public Task<ServiceResult<GetSyncItemResponseDto>> GetSyncItemAsync(GetSyncItemRequestDto request, CancellationToken cancellationToken)
			{
				var id = request.Kind == null || request.Kind == "heading" ? request.DocId : request.DocId + "/" + request.Kind;
				return Task.FromResult(m_items.TryGetValue(id, out var item) ? ServiceResult.Success(new GetSyncItemResponseDto { Item = item }) :
					ServiceResult.Failure<GetSyncItemResponseDto>(ServiceErrors.CreateNotFound()));
			}

			readonly Dictionary<string, CreateDocumentRequestDto> m_documents = new Dictionary<string, CreateDocumentRequestDto>();
			readonly Dictionary<string, SyncItemDto> m_items = new Dictionary<string, SyncItemDto>();
			readonly List<(string ClientId, UploadResultDto Upload)> m_uploads = new List<(string, UploadResultDto)>();
			long m_revision;
		}
	}
}

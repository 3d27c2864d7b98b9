// Part of the stand-in servers (stubs/Servers), standing in for the course sync web service: Torbevex.GuidedLearningApi.Sync.v1's
// IGuidedLearningSyncApi over one user's course items in memory (a document's heading "{doc}", and its
// "{doc}/schedule" and "{doc}/progress"), served through Torbevex.GuidedLearningApi.Sync.v1's GuidedLearningSyncApiHttpHandler.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.GuidedLearningApi.Sync.v1;

namespace Servers
{
	public sealed class GuidedLearningSyncService : IGuidedLearningSyncApi
	{
		public GuidedLearningSyncService(TemplateLibrary templates, UserData user)
		{
			m_templates = templates;
			m_user = user;
		}

		public Task<ServiceResult<GetServerIdResponseDto>> GetServerIdAsync(GetServerIdRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success(new GetServerIdResponseDto { ServerId = Store.ServerId }));

		/// <summary>
		/// Makes a document for a plan of a template: its heading item, titled after the template. A document already
		/// made for the same external id is given back as Existing.
		/// </summary>
		public Task<ServiceResult<CreateDocumentResponseDto>> CreateDocumentAsync(CreateDocumentRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ServerId != Store.ServerId)
				return Task.FromResult(ServiceResult.Failure<CreateDocumentResponseDto>(SyncErrors.CreateWrongServerId()));
			if (string.IsNullOrEmpty(request.TemplateToken))
				return Task.FromResult(ServiceResult.Failure<CreateDocumentResponseDto>(ServiceErrors.CreateRequestFieldRequired("templateToken")));
			var existing = request.ExternalId == null ? null : Store.FindFirst(x => !x.Id.Contains('/') && x.Heading?.ExternalId == request.ExternalId && x.IsDeleted != true);
			if (existing != null)
				return Task.FromResult(ServiceResult.Success(new CreateDocumentResponseDto { Existing = new DocumentInfoDto { Id = existing.Id, Version = existing.Version }, Location = "/sync/docs/" + existing.Id + "/heading" }));

			var heading = Store.Add(new SyncItemDto
			{
				Id = Guid.NewGuid().ToString("N"),
				ModifiedDate = NotesSyncService.Now(),
				Heading = new HeadingDto
				{
					TemplateToken = request.TemplateToken,
					TemplateVersion = request.TemplateVersion,
					ExternalId = request.ExternalId,
					Title = m_templates.TryGet(request.TemplateToken)?.Title,
				},
			}, request.ClientId);
			return Task.FromResult(ServiceResult.Success(new CreateDocumentResponseDto { Created = new DocumentInfoDto { Id = heading.Id, Version = heading.Version }, Location = "/sync/docs/" + heading.Id + "/heading" }));
		}

		/// <summary>
		/// Stores the items; an uploaded heading carries only its title, so the template and external id are kept from
		/// the stored heading.
		/// </summary>
		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ServerId != Store.ServerId)
				return Task.FromResult(ServiceResult.Failure<SyncUpResponseDto>(SyncErrors.CreateWrongServerId()));
			foreach (var item in request.Items ?? Array.Empty<SyncItemDto>())
			{
				var stored = Store.TryGet(item?.Id);
				if (stored?.Heading != null && item.Heading != null)
					item.Heading = NotesSyncService.KeepStoredValues(stored.Heading, item.Heading);
			}
			return Task.FromResult(ServiceResult.Success(new SyncUpResponseDto { UploadId = Store.Upload(request.ClientId, request.Items) }));
		}

		/// <summary>
		/// The items other clients stored since the milestone, and the outcomes of this client's uploads.
		/// </summary>
		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ServerId != Store.ServerId)
				return Task.FromResult(ServiceResult.Failure<SyncDownResponseDto>(SyncErrors.CreateWrongServerId()));
			var uploads = Store.TakeUploads(request.ClientId);
			var changes = Store.GetChanges(request.Since, request.ClientId);
			return Task.FromResult(ServiceResult.Success(new SyncDownResponseDto
			{
				Milestone = changes.Milestone,
				Partial = false,
				Items = changes.Items,
				Uploads = uploads.Select(upload => new UploadResultDto
				{
					Id = upload.Key,
					Success = upload.Value.Where(x => x.Revision != null).Select(x => new SuccessfulItemDto { Id = x.Id, Version = x.Revision, Epoch = Store.Epoch }).ToList(),
					Conflicts = upload.Value.Where(x => x.Current != null).Select(x => new ConflictingItemDto { Id = x.Id, ConflictingItem = x.Current, SubmittedItem = x.Submitted, RecommendedItem = x.Current }).ToList(),
					Errors = upload.Value.Where(x => x.Error != null).Select(x => new ErrorItemDto { Id = x.Id, Code = "invalidItem", Message = x.Error }).ToList(),
				}).ToList(),
			}));
		}

		/// <summary>
		/// One item: kind "heading" is the document's own item.
		/// </summary>
		public Task<ServiceResult<GetSyncItemResponseDto>> GetSyncItemAsync(GetSyncItemRequestDto request, CancellationToken cancellationToken)
		{
			string id = request.Kind == "heading" ? request.DocId : request.DocId + "/" + request.Kind;
			var item = Store.TryGet(id);
			return Task.FromResult(item == null ? ServiceResult.Failure<GetSyncItemResponseDto>(ServiceErrors.CreateNotFound("No item " + id + ".")) :
				ServiceResult.Success(new GetSyncItemResponseDto { Item = item }));
		}

		ItemSyncStore<SyncItemDto> Store => m_user.Courses;

		readonly TemplateLibrary m_templates;
		readonly UserData m_user;
	}
}

/*
 * Answers resource-service requests by checking the required request fields, opening the resource
 * through the ResourceManager, and returning milestones, rich or plain text, text ranges, saved
 * positions or license statuses wrapped in a ServiceResult. Milestone requests go through
 * GetIndexManagerForResource, which opens the resource's read-only SQLite milestone index and
 * keeps the manager of the last resource asked for in one shared field. GetMilestonesInRange then
 * walks the text segments of each index, and CreateMilestone turns each segment into a DTO. The
 * two text-range endpoints share GetRichText, and the plain-text paths share
 * CreateRichTextToPlainTextSettings. License checks are passed on to XamarinApiNative and mapped
 * back, and most other methods do their work synchronously inside their async signatures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.ResourcesApi.v1;
using Facility.Core;
using Libronix.DataTypes;
using Libronix.DigitalLibrary;
using Libronix.DigitalLibrary.RichText;
using Libronix.RichText;
using Libronix.RichText.Conversions;
using Libronix.SearchEngine.Resource;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Libronix.Utility.SQLite;
using Libronix.Utility.Threading;

namespace Shared.Api
{
	/// <summary>
	/// Provides an API for the resources service.
	/// </summary>
	public sealed class ResourcesApi : IResourcesApi
	{
		/// <summary>
		/// Creates the API.
		/// </summary>
		public ResourcesApi(ResourceManager resourceManager, XamarinApiNative xamarinApiNative)
		{
			m_resourceManager = resourceManager;
			m_xamarinApiNative = xamarinApiNative;
			// This object is the lock that serializes opening index managers and writing the
			// one-entry cache in GetIndexManagerForResource.
			m_cachedResourceDataLock = new object();
		}

		/// <summary>
		/// Gets the milestones at the specified offset.
		/// </summary>
		public async Task<ServiceResult<GetMilestonesAtOffsetResponseDto>> GetMilestonesAtOffsetAsync(GetMilestonesAtOffsetRequestDto request, CancellationToken cancellationToken)
		{
			// A one-unit range makes the scan cover only the requested offset, so the result holds
			// the segments that contain that offset.
			var milestonesInRangeResult = await GetMilestonesInRangeAsync(new GetMilestonesInRangeRequestDto
			{
				ResourceId = request.ResourceId,
				IndexedOffset = request.IndexedOffset,
				IndexedLength = 1,
			}, cancellationToken);

			// The inner call fails when a required field is missing; that failure is handed back.
			if (milestonesInRangeResult.IsFailure)
				return ServiceResult.Failure(milestonesInRangeResult.Error);
			return ServiceResult.Success(new GetMilestonesAtOffsetResponseDto
			{
				Milestones = milestonesInRangeResult.Value.Milestones,
			});
		}

		/// <summary>
		/// Gets the milestones in the specified range.
		/// </summary>
		public async Task<ServiceResult<GetMilestonesInRangeResponseDto>> GetMilestonesInRangeAsync(GetMilestonesInRangeRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ResourceId == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("resourceId"));
			if (request.IndexedOffset == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("indexedOffset"));

			var indexManager = GetIndexManagerForResource(request.ResourceId);
			// Every index of the manager is scanned with no fallback, and the milestones of all
			// indexes go into one list. When the resource has no milestone index, the ?. skips the
			// rest of the chain, so Milestones comes back null rather than an empty list.
			var milestones = indexManager?.Indexes.SelectMany(index => GetMilestonesInRange(index, request.IndexedOffset.Value, request.IndexedOffset.Value + request.IndexedLength.Value, ResourceMilestoneFallback.None)).WhereNotNull().EmptyIfNull().ToList();
			return ServiceResult.Success(new GetMilestonesInRangeResponseDto
			{
				Milestones = milestones,
			});
		}

		/// <summary>
		/// Gets the milestones that intersect the specified reference.
		/// </summary>
		public async Task<ServiceResult<GetIntersectingMilestonesForReferenceResponseDto>> GetIntersectingMilestonesForReferenceAsync(GetIntersectingMilestonesForReferenceRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ResourceId == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("resourceId"));
			if (request.RawReference == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("rawReference"));

			// A null here means the raw string could not be loaded as a reference, which is
			// reported as an invalid request.
			var reference = DataTypeManager.Instance.LoadReference(request.RawReference);
			if (reference == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid reference " + request.RawReference));

			var indexManager = GetIndexManagerForResource(request.ResourceId);
			// An index for the reference's exact data type is used first.
			var index = indexManager?.ReferenceIndexes.GetValueOrDefault(reference.DataType);
			if (index == null)
			{
				// Otherwise the first index whose data type the reference can be converted to is
				// used, and the reference is replaced by the first result of that conversion.
				var dataType = indexManager?.ReferenceIndexes.Keys.FirstOrDefault(x => reference.CanConvertTo(x));
				if (dataType != null)
				{
					reference = reference.ConvertTo(dataType).FirstOrDefault();
					index = indexManager.ReferenceIndexes[dataType];
				}
			}

			// Each segment the index matches for the reference becomes one milestone. When no
			// usable index is found, the ?. leaves Milestones null.
			var milestones = index?.FindTextSegmentReferences(reference).EmptyIfNull().Select(x => CreateMilestone(index, x.Start)).ToList();
			return ServiceResult.Success(new GetIntersectingMilestonesForReferenceResponseDto
			{
				Milestones = milestones,
			});
		}

		/// <summary>
		/// Gets the rich text for the specified text range.
		/// </summary>
		public async Task<ServiceResult<GetRichTextForTextRangeResponseDto>> GetRichTextForTextRangeAsync(GetRichTextForTextRangeRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ResourceId == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("resourceId"));
			if (request.IndexedOffset == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("indexedOffset"));
			if (request.IndexedLength == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("indexedLength"));

			// GetRichText returns null when the resource cannot be opened or the range cannot be
			// created for the given offset, length and optional version. Both cases give the same
			// generic failure.
			var textContent = GetRichText(request.ResourceId, request.IndexedOffset.Value, request.IndexedLength.Value, request.IndexedVersion, cancellationToken);
			if (textContent == null)
				return ServiceResult.Failure(new ServiceErrorDto() { Message = "Unable to load textrange" });

			return ServiceResult.Success(new GetRichTextForTextRangeResponseDto
			{
				RichText = DigitalLibraryRichText.Serializer.WriteRichTextToXml(textContent),
			});
		}

		/// <summary>
		/// Gets the plain text for the specified text range.
		/// </summary>
		public async Task<ServiceResult<GetPlainTextForTextRangeResponseDto>> GetPlainTextForTextRangeAsync(GetPlainTextForTextRangeRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ResourceId == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("resourceId"));
			if (request.IndexedOffset == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("indexedOffset"));
			if (request.IndexedLength == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("indexedLength"));

			var textContent = GetRichText(request.ResourceId, request.IndexedOffset.Value, request.IndexedLength.Value, request.IndexedVersion, cancellationToken);
			if (textContent == null)
				return ServiceResult.Failure(new ServiceErrorDto() { Message = "Unable to load textrange" });

			// A missing settings DTO or missing flags turn into false, the same as in
			// RichTextToPlainTextAsync.
			var convertSettings = CreateRichTextToPlainTextSettings(request.Settings);
			return ServiceResult.Success(new GetPlainTextForTextRangeResponseDto
			{
				PlainText = RichTextToPlainText.Convert(textContent, convertSettings),
			});
		}

		/// <summary>
		/// Converts rich text to plain text.
		/// </summary>
		public async Task<ServiceResult<RichTextToPlainTextResponseDto>> RichTextToPlainTextAsync(RichTextToPlainTextRequestDto request, CancellationToken cancellationToken)
		{
			if (request.RichText == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("richText"));

			// This parses rich-text XML of the kind GetRichTextForTextRangeAsync returns.
			var richText = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(request.RichText);
			var convertSettings = CreateRichTextToPlainTextSettings(request.Settings);
			return ServiceResult.Success(new RichTextToPlainTextResponseDto()
			{
				PlainText = RichTextToPlainText.Convert(richText, convertSettings),
			});
		}

		/// <summary>
		/// Checks the licenses.
		/// </summary>
		public async Task<ServiceResult<CheckLicensesResponseDto>> CheckLicensesAsync(CheckLicensesRequestDto request, CancellationToken cancellationToken)
		{
			// Only the commerce ids are passed on. A failure from the native API is returned as it
			// is, with its error.
			var response = await m_xamarinApiNative.CheckLicensesAsync(new Torbevex.XamarinApiNative.v1.CheckLicensesRequestDto
			{
				CommerceIds = request.CommerceIds,
			}, cancellationToken);

			if (response.IsFailure)
				return (ServiceResult<CheckLicensesResponseDto>) ServiceResult.Failure(response.Error);

			// Each native status maps to one LicenseStatusDto, in the same order.
			var convertedStatuses = response.Value.Statuses.Select(x => new LicenseStatusDto { CommerceId = x.CommerceId, IsUnlocked = x.IsUnlocked }).ToList().AsReadOnly();
			return ServiceResult.Success(new CheckLicensesResponseDto
			{
				Statuses = convertedStatuses,
			});
		}

		/// <summary>
		/// Gets a plain text preview for the anchor at the specified position.
		/// </summary>
		public async Task<ServiceResult<GetInputAnchorPreviewResponseDto>> GetInputAnchorPreviewAsync(GetInputAnchorPreviewRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ResourceId == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("resourceId"));
			if (request.InputIndexedOffset == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("inputIndexedOffset"));

			var resource = m_resourceManager.OpenResource(request.ResourceId);
			// The range is one unit long at the input offset. A non-empty IndexedVersion maps the
			// offset through that version, and otherwise the current one is used.
			var textRangeAtPosition = !request.IndexedVersion.IsNullOrEmpty() ? resource?.TryCreateTextRangeFromVersionedIndexedOffset(request.IndexedVersion, request.InputIndexedOffset.Value, 1) // use the specified version
				: resource?.CreateTextRangeFromIndexedOffset(request.InputIndexedOffset.Value, 1); // use the most recent version

			if (textRangeAtPosition == null)
				return ServiceResult.Failure(ServiceErrors.CreateNotFound());

			// The preview covers the whole block that contains the offset, not just the single
			// unit.
			textRangeAtPosition = textRangeAtPosition.Expand(ResourceTextUnit.Block);
			var richText = textRangeAtPosition.GetRichTextContent(s_previewResourceRichTextSettings, WorkState.FromCancellationToken(cancellationToken));
			// A block whose runs are all blank counts as empty. So does a block with no runs at
			// all, because All is true on an empty sequence. In that case the preview moves back
			// one block and tries once more, and if that block is blank too the preview is null.
			if (richText.OfType<RichTextRun>().All(x => string.IsNullOrWhiteSpace(x.Text)))
			{
				textRangeAtPosition = textRangeAtPosition.Move(ResourceTextUnit.Block, -1);
				richText = textRangeAtPosition.GetRichTextContent(s_previewResourceRichTextSettings, WorkState.FromCancellationToken(cancellationToken));
				if (richText.OfType<RichTextRun>().All(x => string.IsNullOrWhiteSpace(x.Text)))
					richText = null;
			}

			// Default conversion settings are used here, and the text is trimmed. A null preview
			// still returns success, with PlainText null.
			var plainText = richText != null ? RichTextToPlainText.Convert(richText, new RichTextToPlainTextSettings()).Trim() : null;
			return ServiceResult.Success(new GetInputAnchorPreviewResponseDto
			{
				PlainText = plainText,
			});
		}

		/// <summary>
		/// Loads the text range.
		/// </summary>
		public async Task<ServiceResult<LoadTextRangeResponseDto>> LoadTextRangeAsync(LoadTextRangeRequestDto request, CancellationToken cancellationToken)
		{
			// Unlike the other endpoints, a missing field here gives an invalid-request error that
			// names the field, not a field-required error.
			var resourceId = request.ResourceId;
			if (resourceId == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest(nameof(resourceId) + " cannot be null"));
			var savedTextRange = request.SavedTextRange;
			if (savedTextRange == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest(nameof(savedTextRange) + " cannot be null"));

			var resource = m_resourceManager.OpenResource(resourceId);
			// A null here covers both a resource that cannot be opened and a saved string that
			// does not load. Both give the same invalid-request failure.
			var textRange = resource != null ? ResourceUtility.TryLoadTextRange(resource, savedTextRange) : null;
			if (textRange == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest());

			// Only the indexed offset and length of the loaded range are returned.
			var rangeDto = new LorvinixResourceTextRangeDto { IndexedOffset = textRange.IndexedOffset, IndexedLength = textRange.IndexedLength };
			return ServiceResult.Success(new LoadTextRangeResponseDto { TextRange = rangeDto });
		}

		/// <summary>
		/// Loads the resource position.
		/// </summary>
		public async Task<ServiceResult<LoadResourcePositionResponseDto>> LoadResourcePositionAsync(LoadResourcePositionRequestDto request, CancellationToken cancellationToken)
		{
			// Either a resource that cannot be opened or a position that cannot be loaded leads to
			// the same invalid-request failure.
			var resource = m_resourceManager.OpenResource(request.ResourceId);
			var position = resource != null ? ResourceUtility.TryLoadPosition(resource, request.SavedPosition) : null;
			if (position == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest());

			// A loaded position may have no text range. Then only its offset is returned and
			// TextRange is null.
			var textRangeDto = position.TextRange != null ? new LorvinixResourceTextRangeDto { IndexedOffset = position.TextRange.IndexedOffset, IndexedLength = position.TextRange.IndexedLength } : null;
			var positionDto = new LorvinixResourcePositionDto { IndexedOffset = position.IndexedOffset, TextRange = textRangeDto };
			return ServiceResult.Success(new LoadResourcePositionResponseDto { Position = positionDto });
		}

		/// <summary>
		/// Gets the indexes for the specified resource.
		/// </summary>
		private TextSegmentIndexManager? GetIndexManagerForResource(string resourceId)
		{
			// The field is read once into a local, so the id check and the returned manager come
			// from the same cache entry even if another thread replaces it. The cache holds only
			// one resource, so moving between resource ids reopens the index each time.
			var cachedResourceData = m_cachedResourceData;
			if (cachedResourceData != null && resourceId == cachedResourceData.ResourceId)
			{
				return cachedResourceData.IndexManager;
			}

			// Opens and cache writes happen one at a time, but a cache hit above is served without
			// taking the lock.
			lock (m_cachedResourceDataLock)
			{
				// Only a LorvinixResource exposes a milestone index connection string. Any other
				// result, or an empty string, means there is no index and gives null.
				var resource = m_resourceManager.OpenResource(resourceId) as Lorvinix.LorvinixResource;
				var indexPath = resource?.MilestoneIndexConnectionString;
				if (indexPath.IsNullOrEmpty())
					return null;

				// The index is opened over a read-only SQLite connection built from the resource's
				// connection string.
				var indexManager = TextSegmentIndexManager.TryOpenWithConnectionString(SQLiteUtility.CreateReadOnlyConnectionString(indexPath), "2009-10-08T00:00:00Z");
				if (indexManager is object)
				{
					// The cache is replaced only after an open succeeds, so a resource whose index
					// fails to open does not evict the entry before it.
					m_cachedResourceData = new CachedResourceData(resourceId, indexManager);
				}

				// The local is returned, so a failed open gives null rather than the manager of a
				// different resource cached before.
				return indexManager;
			}
		}

		/// <summary>
		/// Gets the milestones in the specified text range.
		/// </summary>
		private IReadOnlyList<LorvinixResourceMilestoneDto> GetMilestonesInRange(TextSegmentIndex index, int startOffset, int endOffset, ResourceMilestoneFallback fallback)
		{
			var milestones = new List<LorvinixResourceMilestoneDto>();
			// The scan is end-exclusive: offsets from startOffset up to but not including
			// endOffset are covered.
			int offset = startOffset;
			while (offset < endOffset)
			{
				TextSegment? textSegment = index.FindTextSegmentContainingOffset(offset);

				if (textSegment == null && fallback != ResourceMilestoneFallback.None)
				{
					var (before, after) = index.FindInsertPosition(offset);
					var fallbackNearest = (fallback & (ResourceMilestoneFallback.CurrentOrBefore | ResourceMilestoneFallback.CurrentOrAfter)) != 0;
					var fallbackBefore = (fallback & ResourceMilestoneFallback.CurrentOrBefore) != 0 | fallbackNearest;
					var fallbackAfter = (fallback & ResourceMilestoneFallback.CurrentOrAfter) != 0 | fallbackNearest;

					if (fallbackBefore)
						textSegment = before;
					if (textSegment == null && fallbackAfter)
						textSegment = after;
				}

				// With no fallback, a gap at the current offset goes on at the next segment that
				// starts within the range, so segments after a gap are still found.
				if (textSegment == null)
				{
					textSegment = index.FindInsertPosition(offset).after;
					// The scan stops when there is no later segment or when the next one starts at
					// or past the end. Example: for the range 10 to 20, a next segment at 20 ends
					// the loop.
					if (textSegment == null || textSegment.Value.Offset >= endOffset)
						break;
				}

				milestones.Add(CreateMilestone(index, textSegment.Value));
				// Resumes at the segment's end (segments are end-exclusive), so each segment is
				// reported once. For example, a segment at offset 10 with length 5 moves the scan to
				// 15. Offsets between segments are not visited one by one: a gap goes on at the next
				// segment.
				offset = textSegment.Value.Offset + textSegment.Value.Length;
			}

			return milestones;
		}

		/// <summary>
		/// Creates a milestone.
		/// </summary>
		private LorvinixResourceMilestoneDto CreateMilestone(TextSegmentIndex index, TextSegment textSegment)
		{
			// Any index that is not a headword index is treated as a reference index and cast to
			// one below. A reference milestone fills References and DataType and leaves Headwords
			// empty and HeadwordLanguage null, and a headword milestone does the reverse.
			var milestoneKind = index is TextSegmentHeadwordIndex ? ResourceMilestoneKind.Headword : ResourceMilestoneKind.Reference;

			// milestone has one of these properties by type
			return new LorvinixResourceMilestoneDto
			{
				Kind = milestoneKind.ToString(),
				IndexedOffset = textSegment.Offset,
				IndexedLength = textSegment.Length,
				References = milestoneKind == ResourceMilestoneKind.Reference ? ((TextSegmentReferenceIndex) index).FindReferences(textSegment).Select(x => x.SaveToString()).WhereNotNull().ToReadOnlyCollection() : ListUtility.CreateReadOnlyCollection<string>(),
				Headwords = milestoneKind == ResourceMilestoneKind.Headword ? ((TextSegmentHeadwordIndex) index).FindHeadwords(textSegment).WhereNotNull().ToReadOnlyCollection() : ListUtility.CreateReadOnlyCollection<string>(),
				DataType = milestoneKind == ResourceMilestoneKind.Reference ? ((TextSegmentReferenceIndex) index).DataType.Name : null,
				HeadwordLanguage = milestoneKind == ResourceMilestoneKind.Headword ? ((TextSegmentHeadwordIndex) index).Language.FullName : null,
			};
		}

		/// <summary>
		/// Loads the rich text for the specified display range.
		/// </summary>
		private ReadOnlyCollection<RichTextElement>? GetRichText(string resourceId, int offset, int length, string? indexedVersion, CancellationToken cancellationToken)
		{
			var resource = m_resourceManager.OpenResource(resourceId);
			// A non-empty version maps the offset and length through that indexed version. Without
			// one, the current version is used.
			var textRange = !StringUtility.IsNullOrEmpty(indexedVersion) ? resource?.TryCreateTextRangeFromVersionedIndexedOffset(indexedVersion, offset, length) : resource?.CreateTextRangeFromIndexedOffset(offset, length);
			if (textRange == null)
				return null;

			// The token goes into the work state so that loading can see cancellation.
			var richTextContent = textRange.GetRichTextContent(WorkState.FromCancellationToken(cancellationToken));
			// A cancellation during loading comes out as an exception here rather than as partial
			// content being returned to the caller.
			cancellationToken.ThrowIfCancellationRequested();
			return richTextContent;
		}

		/// <summary>
		/// Creates the rich text to plain text conversion settings.
		/// </summary>
		private static RichTextToPlainTextSettings CreateRichTextToPlainTextSettings(RichTextToPlainTextSettingsDto? dto)
		{
			// A null DTO or null flags mean no footnotes and new lines kept as new lines.
			return new RichTextToPlainTextSettings()
			{
				EmitFootnotes = dto?.EmitFootnotes ?? false,
				NewLinesAsSpaces = dto?.NewLinesAsSpaces ?? false,
			};
		}

		/// <summary>
		/// Optimized settings for retrieving resource preview text.
		/// </summary>
		private static readonly ResourceRichTextSettings s_previewResourceRichTextSettings = new ResourceRichTextSettings
		{
			ExcludeAlternateText = true,
			ExcludeFields = true, // ExcludeHeadwordFields
			ExcludeData = true, // ExcludeImages
			ExcludeLinks = true,
			ExcludeMilestones = true,
			IncludeInputRuns = true,
			InterlinearSetting = ResourceRichTextInterlinearSetting.IncludeOnlyInterlinearData,
		};

		/// <summary>
		/// Gets the logger.
		/// </summary>
		private static Logger Log { get; } = LogManager.GetLogger("ResourcesApi");

		/// <summary>
		/// Holds the resource id together with its index manager, so replacing the single cache
		/// field swaps both together in one reference assignment.
		/// </summary>
		private sealed class CachedResourceData
		{
			public CachedResourceData(string resourceId, TextSegmentIndexManager indexManager)
			{
				ResourceId = resourceId;
				IndexManager = indexManager;
			}

			public TextSegmentIndexManager IndexManager { get; }

			public string ResourceId { get; }
		}

		readonly ResourceManager m_resourceManager;
		private readonly object m_cachedResourceDataLock;
		/// <summary>
		/// This field is written only under m_cachedResourceDataLock but is read without the lock
		/// on the fast path of GetIndexManagerForResource.
		/// </summary>
		private ResourcesApi.CachedResourceData? m_cachedResourceData;
		readonly XamarinApiNative m_xamarinApiNative;
	}
}

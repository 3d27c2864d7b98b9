// Stand-in for the guided-learning engine's template client (Libronix.DigitalLibrary.GuidedLearning):
// fetches course templates from the Guided Learning API through Torbevex.GuidedLearningApi.v1's HTTP client.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;
using Torbevex.GuidedLearningApi.v1;
using Torbevex.GuidedLearningApi.v1.Http;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningTemplateClient
	{
		public GuidedLearningTemplateClient(HttpClientServiceSettings settings)
		{
			m_api = new HttpClientGuidedLearningApi(settings);
		}

		/// <summary>
		/// Gets every page of templates (only the given tokens, when there are any). With an ETag
		/// and no tokens, a NotModified answer gives null templates.
		/// </summary>
		public async Task<ServiceResult<(IReadOnlyList<GuidedLearningTemplateDto> Templates, string ETag)>> GetTemplatesAsync(IReadOnlyList<string> tokens, string eTag, CancellationToken cancellationToken)
		{
			var templates = new List<GuidedLearningTemplateDto>();
			string next = null;
			string newETag = null;
			do
			{
				var request = new GetTemplatesRequestDto { Next = next, Tokens = tokens == null ? null : string.Join(",", tokens), IfNoneMatch = tokens == null && next == null ? eTag : null };
				var result = await m_api.GetTemplatesAsync(request, cancellationToken).ConfigureAwait(false);
				if (result.IsFailure)
					return ServiceResult.Failure(result.Error);
				if (result.Value.NotModified == true)
					return ServiceResult.Success<(IReadOnlyList<GuidedLearningTemplateDto>, string)>((null, eTag));
				newETag ??= result.Value.ETag;
				templates.AddRange(result.Value.Templates ?? Enumerable.Empty<GuidedLearningTemplateDto>());
				next = result.Value.Next;
			}
			while (next != null);
			return ServiceResult.Success<(IReadOnlyList<GuidedLearningTemplateDto>, string)>((templates, newETag));
		}

		readonly IGuidedLearningApi m_api;
	}
}

using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.GuidedLearningApi.v1.Http
{
	/// <summary>
	/// HTTP client implementation of IGuidedLearningApi.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class HttpClientGuidedLearningApi : HttpClientService, IGuidedLearningApi
	{
		/// <summary>
		/// Constructs an HTTP client service.
		/// </summary>
		/// <param name="settings">Settings.</param>
		public HttpClientGuidedLearningApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://guidedlearning.example/v1"))
		{
		}

		/// <summary>
		/// CreateTemplate.
		/// </summary>
		public Task<ServiceResult<CreateTemplateResponseDto>> CreateTemplateAsync(CreateTemplateRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.CreateTemplateMapping, request, cancellationToken);
		}

		/// <summary>
		/// GetTemplates.
		/// </summary>
		public Task<ServiceResult<GetTemplatesResponseDto>> GetTemplatesAsync(GetTemplatesRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.GetTemplatesMapping, request, cancellationToken);
		}

		/// <summary>
		/// GetTemplate.
		/// </summary>
		public Task<ServiceResult<GetTemplateResponseDto>> GetTemplateAsync(GetTemplateRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.GetTemplateMapping, request, cancellationToken);
		}

		/// <summary>
		/// GetPlan.
		/// </summary>
		public Task<ServiceResult<GetPlanResponseDto>> GetPlanAsync(GetPlanRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.GetPlanMapping, request, cancellationToken);
		}

		/// <summary>
		/// UpdatePlanProgress.
		/// </summary>
		public Task<ServiceResult<UpdatePlanProgressResponseDto>> UpdatePlanProgressAsync(UpdatePlanProgressRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.UpdatePlanProgressMapping, request, cancellationToken);
		}

		/// <summary>
		/// CreatePlan.
		/// </summary>
		public Task<ServiceResult<CreatePlanResponseDto>> CreatePlanAsync(CreatePlanRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.CreatePlanMapping, request, cancellationToken);
		}

		/// <summary>
		/// DeletePlan.
		/// </summary>
		public Task<ServiceResult<DeletePlanResponseDto>> DeletePlanAsync(DeletePlanRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.DeletePlanMapping, request, cancellationToken);
		}

		/// <summary>
		/// ListPlans.
		/// </summary>
		public Task<ServiceResult<ListPlansResponseDto>> ListPlansAsync(ListPlansRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningApiHttpMapping.ListPlansMapping, request, cancellationToken);
		}
	}
}

using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// API client interface.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public interface IGuidedLearningApi
	{
		/// <summary>
		/// CreateTemplate.
		/// </summary>
		Task<ServiceResult<CreateTemplateResponseDto>> CreateTemplateAsync(CreateTemplateRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// GetTemplates.
		/// </summary>
		Task<ServiceResult<GetTemplatesResponseDto>> GetTemplatesAsync(GetTemplatesRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// GetTemplate.
		/// </summary>
		Task<ServiceResult<GetTemplateResponseDto>> GetTemplateAsync(GetTemplateRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// GetPlan.
		/// </summary>
		Task<ServiceResult<GetPlanResponseDto>> GetPlanAsync(GetPlanRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// UpdatePlanProgress.
		/// </summary>
		Task<ServiceResult<UpdatePlanProgressResponseDto>> UpdatePlanProgressAsync(UpdatePlanProgressRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// CreatePlan.
		/// </summary>
		Task<ServiceResult<CreatePlanResponseDto>> CreatePlanAsync(CreatePlanRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// DeletePlan.
		/// </summary>
		Task<ServiceResult<DeletePlanResponseDto>> DeletePlanAsync(DeletePlanRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// ListPlans.
		/// </summary>
		Task<ServiceResult<ListPlansResponseDto>> ListPlansAsync(ListPlansRequestDto request, CancellationToken cancellationToken);
	}
}

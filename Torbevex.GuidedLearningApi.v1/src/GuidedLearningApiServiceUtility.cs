/*
 * Extension methods on IGuidedLearningApi let callers run each operation with plain arguments
 * instead of building a request DTO themselves. Methods that take scalar parameters copy them into
 * a new request object and forward it, with the cancellation token, to the matching interface
 * method. The other methods pass the caller's request through unchanged. No method keeps state,
 * and each returns the task the service returns.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	public static class GuidedLearningApiServiceUtility
	{
		/// <summary>
		/// When ifNoneMatch is passed without next, the request DTO's docs say the service can
		/// report notModified instead of returning results.
		/// </summary>
		public static Task<ServiceResult<GetTemplatesResponseDto>> GetTemplatesAsync(
			this IGuidedLearningApi service,
			int? limit = default(int?),
			string next = null,
			string ifNoneMatch = null,
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			// Only these three fields are set. ExcludeEntriesField,
			// ExcludeTemplateSessionDivisionsField and Tokens stay null, so a caller who needs
			// them must build the request and call the interface directly.
			var request = new GetTemplatesRequestDto
			{
				Limit = limit,
				Next = next,
				IfNoneMatch = ifNoneMatch,
			};
			return service.GetTemplatesAsync(request, cancellationToken);
		}

		/// <summary>
		/// The request is forwarded as given, with no null check, so building it is left to the
		/// caller.
		/// </summary>
		public static Task<ServiceResult<CreateTemplateResponseDto>> CreateTemplateAsync(
			this IGuidedLearningApi service,
			CreateTemplateRequestDto request,
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			return service.CreateTemplateAsync(request, cancellationToken);
		}

		public static Task<ServiceResult<GetTemplateResponseDto>> GetTemplateAsync(
			this IGuidedLearningApi service,
			string token,
			string version = null,
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			var request = new GetTemplateRequestDto
			{
				Token = token,
				Version = version,
			};
			return service.GetTemplateAsync(request, cancellationToken);
		}

		public static Task<ServiceResult<ListPlansResponseDto>> ListPlansAsync(
			this IGuidedLearningApi service,
			int? limit = default(int?),
			string next = null,
			GuidedLearningPlanSettingsDto settings = null,
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			// Settings holds the same object the caller passed, not a copy.
			var request = new ListPlansRequestDto
			{
				Limit = limit,
				Next = next,
				Settings = settings,
			};
			return service.ListPlansAsync(request, cancellationToken);
		}

		public static Task<ServiceResult<GetPlanResponseDto>> GetPlanAsync(
			this IGuidedLearningApi service,
			string planId,
			bool? excludeTemplateSessionDivisionsField = default(bool?),
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			// A null flag leaves the field absent; by the request's docs only true excludes the
			// session divisions.
			var request = new GetPlanRequestDto
			{
				PlanId = planId,
				ExcludeTemplateSessionDivisionsField = excludeTemplateSessionDivisionsField,
			};
			return service.GetPlanAsync(request, cancellationToken);
		}

		public static Task<ServiceResult<CreatePlanResponseDto>> CreatePlanAsync(
			this IGuidedLearningApi service,
			CreatePlanRequestDto request,
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			return service.CreatePlanAsync(request, cancellationToken);
		}

		public static Task<ServiceResult<UpdatePlanProgressResponseDto>> UpdatePlanProgressAsync(
			this IGuidedLearningApi service,
			UpdatePlanProgressRequestDto request,
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			return service.UpdatePlanProgressAsync(request, cancellationToken);
		}

		public static Task<ServiceResult<DeletePlanResponseDto>> DeletePlanAsync(
			this IGuidedLearningApi service,
			DeletePlanRequestDto request,
			CancellationToken cancellationToken = default(CancellationToken)
		)
		{
			// The delete response has no fields, so only the ServiceResult's success or error
			// carries information.
			return service.DeletePlanAsync(request, cancellationToken);
		}
	}
}

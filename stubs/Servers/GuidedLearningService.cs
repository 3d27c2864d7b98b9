// Part of the stand-in servers (stubs/Servers), standing in for the guided learning web service: Torbevex.GuidedLearningApi.v1's
// IGuidedLearningApi (course templates from the TemplateLibrary, and the user's plans in memory), served through
// Torbevex.GuidedLearningApi.v1's GuidedLearningApiHttpHandler.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.GuidedLearningApi.v1;

namespace Servers
{
	public sealed class GuidedLearningService : IGuidedLearningApi
	{
		public GuidedLearningService(TemplateLibrary templates, UserData user)
		{
			m_templates = templates;
			m_user = user;
		}

		public Task<ServiceResult<CreateTemplateResponseDto>> CreateTemplateAsync(CreateTemplateRequestDto request, CancellationToken cancellationToken)
		{
			if (string.IsNullOrEmpty(request.Token))
				return Result<CreateTemplateResponseDto>(ServiceErrors.CreateRequestFieldRequired("token"));
			var template = ServiceJsonUtility.FromJson<GuidedLearningTemplateDto>(ServiceJsonUtility.ToJson(request));
			template.Version = "2026-01-01T00:00:00Z";
			var (stored, added) = m_templates.Add(template);
			return Result(added ? new CreateTemplateResponseDto { Created = stored } : new CreateTemplateResponseDto { Existing = stored });
		}

		/// <summary>
		/// The templates (those named in Tokens, comma-separated, if given), Limit at a time from the offset in Next;
		/// NotModified when IfNoneMatch is the current ETag.
		/// </summary>
		public Task<ServiceResult<GetTemplatesResponseDto>> GetTemplatesAsync(GetTemplatesRequestDto request, CancellationToken cancellationToken)
		{
			string eTag = m_templates.GetETag();
			if (request.IfNoneMatch == eTag)
				return Result(new GetTemplatesResponseDto { NotModified = true, ETag = eTag });
			var tokens = request.Tokens?.Split(',').Select(x => x.Trim()).ToList();
			var templates = m_templates.GetAll().Where(x => tokens == null || tokens.Contains(x.Token)).ToList();
			int offset = ParseOffset(request.Next);
			int limit = request.Limit ?? templates.Count;
			var page = templates.Skip(offset).Take(limit).ToList();
			foreach (var template in page)
			{
				if (request.ExcludeEntriesField == true)
					template.Entries = null;
				if (request.ExcludeTemplateSessionDivisionsField == true)
					template.SessionDivisions = null;
			}
			return Result(new GetTemplatesResponseDto
			{
				Templates = page,
				Next = offset + page.Count < templates.Count ? (offset + page.Count).ToString(CultureInfo.InvariantCulture) : null,
				ETag = eTag,
			});
		}

		public Task<ServiceResult<GetTemplateResponseDto>> GetTemplateAsync(GetTemplateRequestDto request, CancellationToken cancellationToken)
		{
			var template = m_templates.TryGet(request.Token, request.Version);
			return template == null ? Result<GetTemplateResponseDto>(ServiceErrors.CreateNotFound("No template " + request.Token + ".")) :
				Result(new GetTemplateResponseDto { Template = template });
		}

		public Task<ServiceResult<CreatePlanResponseDto>> CreatePlanAsync(CreatePlanRequestDto request, CancellationToken cancellationToken)
		{
			var template = m_templates.TryGet(request.TemplateToken, request.TemplateRevision);
			if (template == null)
				return Result<CreatePlanResponseDto>(ServiceErrors.CreateNotFound("No template " + request.TemplateToken + "."));
			var plan = new GuidedLearningPlanDto
			{
				Id = Guid.NewGuid().ToString("N"),
				Revision = "1",
				Template = template,
				Schedule = new GuidedLearningPlanScheduleDto { SessionRecurrence = template.SessionRecurrence, Sessions = new List<GuidedLearningPlanSessionDto>() },
				Progress = new GuidedLearningPlanProgressDto { CurrentScreenIndex = 0, CompletedScreens = new List<int>(), ElapsedSeconds = 0 },
			};
			lock (Plans)
				Plans.Add(plan.Id, plan);
			return Result(new CreatePlanResponseDto { Plan = Copy(plan, false) });
		}

		public Task<ServiceResult<GetPlanResponseDto>> GetPlanAsync(GetPlanRequestDto request, CancellationToken cancellationToken)
		{
			lock (Plans)
			{
				return Plans.TryGetValue(request.PlanId ?? "", out var plan) ? Result(new GetPlanResponseDto { Plan = Copy(plan, request.ExcludeTemplateSessionDivisionsField == true) }) :
					Result<GetPlanResponseDto>(PlanNotFound(request.PlanId));
			}
		}

		/// <summary>
		/// Moves to the current screen, marks a screen completed and adds to the time spent; each change is a new revision.
		/// </summary>
		public Task<ServiceResult<UpdatePlanProgressResponseDto>> UpdatePlanProgressAsync(UpdatePlanProgressRequestDto request, CancellationToken cancellationToken)
		{
			lock (Plans)
			{
				if (!Plans.TryGetValue(request.PlanId ?? "", out var plan))
					return Result<UpdatePlanProgressResponseDto>(PlanNotFound(request.PlanId));
				var progress = plan.Progress;
				if (request.CurrentScreenIndex != null)
					progress.CurrentScreenIndex = request.CurrentScreenIndex;
				if (request.CompletedScreenIndex != null)
					progress.CompletedScreens = progress.CompletedScreens.Append(request.CompletedScreenIndex.Value).Distinct().OrderBy(x => x).ToList();
				progress.ElapsedSeconds = (progress.ElapsedSeconds ?? 0) + (request.SecondsToAdd ?? 0);
				plan.Revision = (int.Parse(plan.Revision, CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture);
				return Result(new UpdatePlanProgressResponseDto { Progress = Copy(plan, false).Progress });
			}
		}

		public Task<ServiceResult<DeletePlanResponseDto>> DeletePlanAsync(DeletePlanRequestDto request, CancellationToken cancellationToken)
		{
			lock (Plans)
				return Plans.Remove(request.PlanId ?? "") ? Result(new DeletePlanResponseDto()) : Result<DeletePlanResponseDto>(PlanNotFound(request.PlanId));
		}

		/// <summary>
		/// The user's plans, Limit at a time from the offset in Next.
		/// </summary>
		public Task<ServiceResult<ListPlansResponseDto>> ListPlansAsync(ListPlansRequestDto request, CancellationToken cancellationToken)
		{
			lock (Plans)
			{
				int offset = ParseOffset(request.Next);
				var page = Plans.Values.Skip(offset).Take(request.Limit ?? Plans.Count).Select(x => Copy(x, false)).ToList();
				return Result(new ListPlansResponseDto
				{
					Plans = page,
					Next = offset + page.Count < Plans.Count ? (offset + page.Count).ToString(CultureInfo.InvariantCulture) : null,
				});
			}
		}

		static GuidedLearningPlanDto Copy(GuidedLearningPlanDto plan, bool excludeSessionDivisions)
		{
			var copy = ServiceJsonUtility.FromJson<GuidedLearningPlanDto>(ServiceJsonUtility.ToJson(plan));
			if (excludeSessionDivisions && copy.Template != null)
				copy.Template.SessionDivisions = null;
			return copy;
		}

		static int ParseOffset(string next) => int.TryParse(next, NumberStyles.None, CultureInfo.InvariantCulture, out int offset) ? offset : 0;

		static ServiceErrorDto PlanNotFound(string planId) => ServiceErrors.CreateNotFound("No plan " + planId + ".");

		static Task<ServiceResult<T>> Result<T>(T value) => Task.FromResult(ServiceResult.Success(value));

		static Task<ServiceResult<T>> Result<T>(ServiceErrorDto error) => Task.FromResult(ServiceResult.Failure<T>(error));

		Dictionary<string, GuidedLearningPlanDto> Plans => m_user.Plans;

		readonly TemplateLibrary m_templates;
		readonly UserData m_user;
	}
}

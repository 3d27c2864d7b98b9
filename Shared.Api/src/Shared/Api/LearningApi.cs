/*
 * Serves the learning service's requests by calling a GuidedLearningManager and turning its
 * results into response DTOs through LearningApiMapper, each wrapped in a ServiceResult. Requests
 * that fail validation, or whose templates or plans are not found, return failure results instead
 * of throwing. The merge check and the merge itself share one lock, so the temporary or merged
 * plans one creates and deletes do not interleave with the other's. Template updates compare the
 * plan count before and after and report any net change through the courses callbacks API. Every
 * localized lookup uses Culture.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.CoursesCallbacksApi.v1;
using Torbevex.LearningApi.v1;
using Facility.Core;
using Libronix.DigitalLibrary.GuidedLearning;
using Libronix.Globalization;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;
using Newtonsoft.Json;
using Shared.Api.Resources.GuidedLearning;

namespace Shared.Api
{
	/// <summary>
	/// Each instance owns its mapper and merge lock, so merges are serialized only among calls made
	/// on the same instance.
	/// </summary>
	public sealed class LearningApi : ILearningApi
	{
		/// <summary>
		/// Used only by CreateMergedPlanAsync to trace merge decisions and deletions.
		/// </summary>
		static Logger Log { get; } = LogManager.GetLogger("LearningApi");

		/// <summary>
		/// Only the manager is checked for null; the callbacks client is stored as given and is
		/// used only when UpdateTemplatesAsync sees the plan count change.
		/// </summary>
		public LearningApi(GuidedLearningManager guidedLearningManager, CoursesCallbacksApi coursesCallbacksApi)
		{
			if (guidedLearningManager == null)
				throw new ArgumentNullException(nameof(guidedLearningManager));

			m_guidedLearningManager = guidedLearningManager;
			m_coursesCallbacksApi = coursesCallbacksApi;
			m_mapper = new LearningApiMapper();
			m_mergeLock = new object();
		}

		public async Task<ServiceResult<UpdateTemplatesResponseDto>> UpdateTemplatesAsync(UpdateTemplatesRequestDto request, CancellationToken cancellationToken)
		{
			// Takes the plan count before updating so the change can be measured afterwards.
			var beforeInfos = m_guidedLearningManager.GetOverviewPlanInfos(Culture.Current, WorkState.FromCancellationToken(cancellationToken));

			// A null list and an empty list both reach UpdateTemplates as null, so the two cases
			// behave the same.
			IReadOnlyList<string> tokensToUpdate = request.Tokens.IsNullOrEmpty() ? null : request.Tokens;
			// WaitForWork blocks until the update has run, so the after-count below sees its
			// effect.
			m_guidedLearningManager.UpdateTemplates(WorkState.FromCancellationToken(cancellationToken), tokensToUpdate).WaitForWork();

			m_guidedLearningManager.SetRequirementsCheckNeeded();

			// raise change event if number of plans changed
			var afterInfos = m_guidedLearningManager.GetOverviewPlanInfos(Culture.Current, WorkState.FromCancellationToken(cancellationToken));
			// Only the net change is reported: 5 plans before and 3 after give 2, 3 before and 5
			// after give -2 and then NumberChanged 2, and a removal balanced by an addition gives
			// 0 and raises no event.
			var difference = beforeInfos.Count - afterInfos.Count;

			if (difference != 0)
				await m_coursesCallbacksApi.OverviewPlanInfosChangedAsync(new OverviewPlanInfosChangedRequestDto { NumberChanged = Math.Abs(difference) }, cancellationToken);

			return ServiceResult.Success(new UpdateTemplatesResponseDto());
		}

		public async Task<ServiceResult<GetOverviewPlanInfosResponseDto>> GetOverviewPlanInfosAsync(GetOverviewPlanInfosRequestDto request, CancellationToken cancellationToken)
		{
			if (m_guidedLearningManager == null)
				return ServiceResult.Failure(ServiceErrors.CreateInternalError("InternalError"));

			// A missing HaveAllRequirements counts as false, so no wait and no filtering happen.
			if (request.HaveAllRequirements ?? false)
			{
				// first wait for requirements check to finish
				var timeout = request.RequirementCheckTimeoutMillis ?? 3000;
				await m_guidedLearningManager.DelayUntilHasCheckedRequirements(TimeSpan.FromMilliseconds(timeout), WorkState.FromCancellationToken(cancellationToken));
			}

			var planInfos = m_guidedLearningManager.GetOverviewPlanInfos(Culture.Current, WorkState.FromCancellationToken(cancellationToken));
			// Plans that are missing some requirements are dropped only when the caller asked for
			// complete plans; otherwise the full list is mapped.
			var filteredInfos = request.HaveAllRequirements ?? false ? planInfos.Where(x => !x.IsMissingSomeRequirements).ToReadOnlyCollection() : planInfos;
			return ServiceResult.Success(new GetOverviewPlanInfosResponseDto()
			{
				PlanInfos = m_mapper.Map(filteredInfos)
			});
		}

		public async Task<ServiceResult<GetPlanDataResponseDto>> GetPlanDataAsync(GetPlanDataRequestDto request, CancellationToken cancellationToken)
		{
			// The plan is not checked for null before being passed to both the mapper and
			// CanUpgradePlan.
			GuidedLearningPlanData plan = m_guidedLearningManager.GetPlanData(request.PlanId, Culture.Current);
			return ServiceResult.Success(new GetPlanDataResponseDto()
			{
				PlanData = m_mapper.Map(plan),
				CanUpgrade = LearningPlanUpgradeUtility.CanUpgradePlan(m_guidedLearningManager, plan)
			});
		}

		/// <summary>
		/// Answers whether a merge would succeed by building throwaway plans from the templates,
		/// trying the merge on them and then deleting them.
		/// </summary>
		public async Task<ServiceResult<CanMergeTemplatesResponseDto>> CanMergeTemplatesAsync(CanMergeTemplatesRequestDto request, CancellationToken cancellationToken)
		{
			if (request.TemplateToken == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("TemplateToken not set."));
			if (request.MergeableTemplateTokens.IsNullOrEmpty())
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("MergeableTemplateTokens not set."));

			// The same lock as CreateMergedPlanAsync, so a dry run never overlaps a real merge on
			// this instance.
			lock (m_mergeLock)
			{
				// Check that template exists
				var template = m_guidedLearningManager.GetTemplateData(request.TemplateToken, Culture.Current);
				if (template == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Template '{request.TemplateToken}' not found"));

				List<GuidedLearningTemplateData> mergeableTemplates = new List<GuidedLearningTemplateData>();
				// Every token must resolve; the first one that doesn't fails the request before
				// any temporary plan is created.
				foreach (var token in request.MergeableTemplateTokens)
				{
					var mergeableTemplate = m_guidedLearningManager.GetTemplateData(token, Culture.Current);
					if (mergeableTemplate == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Template '{token}' while merging '{request.TemplateToken}' not found"));
					mergeableTemplates.Add(mergeableTemplate);
				}

				// Create a list of plans that we are merging
				List<GuidedLearningPlanData> mergeablePlans = new List<GuidedLearningPlanData>();

				// Store original so we can permanently delete the temporary plans we've created to see if the merge is possible
				GuidedLearningPlanData originalPlan = LearningPlanUpgradeUtility.CreatePlan(m_guidedLearningManager, template);

				// The result is built inside try, so finally deletes the original plan and every
				// plan added to mergeablePlans after TryMergePlans runs and before the result
				// returns.
				try
				{
					// For each plan we want to merge, create a fake temporary plan so we have it to verify the merge
					mergeablePlans.AddRange(mergeableTemplates.Select(x => LearningPlanUpgradeUtility.CreatePlan(m_guidedLearningManager, x)));

					// The actual test for merging
					return ServiceResult.Success(new CanMergeTemplatesResponseDto
					{
						CanMerge = LearningPlanUpgradeUtility.TryMergePlans(m_guidedLearningManager, originalPlan, mergeablePlans)
					});
				}
				finally
				{
					// Ensure we always clean up the fake temporary plans we created.
					m_guidedLearningManager.DeletePlan(originalPlan.Id);
					foreach (var mergeablePlan in mergeablePlans)
					{
						m_guidedLearningManager.DeletePlan(mergeablePlan.Id);
					}
				}
			}
		}

		/// <summary>
		/// Merges the user's plans built from the mergeable templates into one plan for the target
		/// template, reusing an existing plan for that template or creating one.
		/// </summary>
		public async Task<ServiceResult<CreateMergedPlanResponseDto>> CreateMergedPlanAsync(CreateMergedPlanRequestDto request, CancellationToken cancellationToken)
		{
			if (request.TemplateToken == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("TemplateToken not set."));
			if (request.MergeableTemplateTokens.IsNullOrEmpty())
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("MergeableTemplateTokens not set."));

			// We want to protect the merge section of code so that we're not merging and deleting plans when we're also trying to merge or delete:
			// logging into backup account which triggers a download of backup plans while we're uploading progress and logging in originally, upgrading a plan.
			lock (m_mergeLock)
			{
				Log.Info($"Merge request for '{request.TemplateToken}'.");
				var template = m_guidedLearningManager.GetTemplateData(request.TemplateToken, Culture.Current);
				if (template == null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Template '{request.TemplateToken}' not found"));

				// find compatible plans to merge
				var planInfos = m_guidedLearningManager.GetOverviewPlanInfos(Culture.Current, WorkState.FromCancellationToken(cancellationToken));
				// Keeps plans whose template token is in the mergeable list and drops entries
				// without a plan id; with tokens A and B, plans of A, B and C give only the A and
				// B plan ids.
				var plansToMerge = planInfos.Where(x => request.MergeableTemplateTokens.Contains(x.TemplateToken)).Select(x => x.PlanId).WhereNotNull();

				// retrieve full plan data for plans to merge
				List<GuidedLearningPlanData> mergeablePlans = new List<GuidedLearningPlanData>();
				// Any plan id that yields no data fails the whole request, and at this point
				// nothing has been created or deleted.
				foreach (var planId in plansToMerge)
				{
					var mergeablePlan = m_guidedLearningManager.GetPlanData(planId, Culture.Current);
					if (mergeablePlan == null)
						return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid plan specified for merging."));
					mergeablePlans.Add(mergeablePlan);
				}

				// see if the plan exists
				var existing = m_guidedLearningManager.GetOverviewPlanInfos(Culture.Current, WorkState.FromCancellationToken(cancellationToken))
					.Where(x => x.TemplateToken == request.TemplateToken && x.PlanId != null).OrderBy(x => x.LastModified).FirstOrDefault();
				// The target is the least recently modified plan for the requested template, since
				// OrderBy sorts LastModified ascending before FirstOrDefault.
				Log.Info(existing != null ? $"Merge '{request.TemplateToken}' into existing plan {existing.PlanId}" : $"Merge '{request.TemplateToken}': creating new plan");
				// If no plan exists for the template, a new one is created here, before it is
				// known whether there is anything to merge.
				var plan = existing != null ? m_guidedLearningManager.GetPlanData(existing.PlanId, Culture.Current) : LearningPlanUpgradeUtility.CreatePlan(m_guidedLearningManager, template);

				// With nothing to merge, the existing or newly created plan is returned as it is,
				// and a newly created plan is kept.
				if (mergeablePlans.Count == 0)
				{
					Log.Info($"No available plans to merge for template '{request.TemplateToken}'.");
					return ServiceResult.Success(new CreateMergedPlanResponseDto
					{
						PlanData = m_mapper.Map(plan)
					});
				}

				// actually merge the plans!
				if (LearningPlanUpgradeUtility.TryMergePlans(m_guidedLearningManager, plan, mergeablePlans))
				{
					// delete plans we merged into the new user plan
					foreach (var p in mergeablePlans)
					{
						// Source plans are deleted only after a successful merge, so a failed
						// merge leaves them all in place.
						Log.Info($"Post merge {request.TemplateToken}, deleting {p.Id}:{p.TemplateData.Token}.");
						m_guidedLearningManager.DeletePlan(p.Id);
					}
				}
				else 
				{
					// Only a plan this call created is removed on failure; an existing target plan
					// is kept.
					if (existing == null)
					{
						// if we tried creating the new plan but failed, toss it
						m_guidedLearningManager.DeletePlan(plan.Id);
					}
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Failed to merge plans into new template '{request.TemplateToken}'."));
				}
				// Reads the plan again by id so the response shows its state after the merge, not
				// the object read before it.
				return ServiceResult.Success(new CreateMergedPlanResponseDto
				{
					PlanData = m_mapper.Map(m_guidedLearningManager.GetPlanData(plan.Id, Culture.Current))
				});
			}
		}

		public async Task<ServiceResult<UpgradePlanResponseDto>> UpgradePlanAsync(UpgradePlanRequestDto request, CancellationToken cancellationToken)
		{
			// The plan is read without a null check and handed straight to UpgradePlan.
			var originalPlan = m_guidedLearningManager.GetPlanData(request.PlanId, Culture.Current);
			var (upgradedPlan, wasSuccessful) = LearningPlanUpgradeUtility.UpgradePlan(m_guidedLearningManager, originalPlan);
			// A failed upgrade becomes an invalid-request failure naming the plan id.
			if (!wasSuccessful)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Failed to upgrade plan '{request.PlanId}'."));
			return ServiceResult.Success(new UpgradePlanResponseDto
			{
				PlanData = m_mapper.Map(upgradedPlan)
			});
		}

		public async Task<ServiceResult<GetTemplateDataResponseDto>> GetTemplateDataAsync(GetTemplateDataRequestDto request, CancellationToken cancellationToken)
		{
			// get the template for the provided token
			var template = m_guidedLearningManager.GetTemplateData(request.TemplateToken, Culture.Current);
			// A missing template is reported as not found rather than as an invalid request.
			if (template == null)
				return ServiceResult.Failure(ServiceErrors.CreateNotFound($"Could not find template for token {request.TemplateToken}."));
			return ServiceResult.Success(new GetTemplateDataResponseDto
			{
				TemplateData = m_mapper.Map(template)
			});
		}

		public async Task<ServiceResult<CreatePlanResponseDto>> CreatePlanAsync(CreatePlanRequestDto request, CancellationToken cancellationToken)
		{
			// Each requested session becomes one session entry starting at its first screen, using a
			// missing Index as 0, with no completion time. If Sessions is null, sessions stays null,
			// and a session with null Screens adds no entries.
			var sessions = request.Sessions?.SelectMany(x => x.Screens?.Take(1).Select(y => new GuidedLearningPlanSessionData(y.Index ?? 0, completeTime: null)) ?? Enumerable.Empty<GuidedLearningPlanSessionData>())
				.ToReadOnlyCollection();
			// New plans are always created with an own-pace schedule, whatever the request
			// contains.
			var plan = m_guidedLearningManager.CreatePlan(request.TemplateToken, request.Title, GuidedLearningPlanScheduleSettings.CreateOwnPace(), sessions, Culture.Current);
			return ServiceResult.Success(new CreatePlanResponseDto
			{
				PlanData = m_mapper.Map(plan)
			});
		}

		public async Task<ServiceResult<SavePlanProgressResponseDto>> SavePlanProgressAsync(SavePlanProgressRequestDto request, CancellationToken cancellationToken)
		{
			// A missing ElapsedSeconds is saved as 0, while CurrentScreenIndex and
			// CompletedScreens are passed as given.
			var progress = new GuidedLearningPlanProgress(request.Progress.CurrentScreenIndex, request.Progress.CompletedScreens.ToReadOnlyCollection(), request.Progress.ElapsedSeconds ?? 0);
			m_guidedLearningManager.SavePlanProgress(request.PlanId, progress);
			return ServiceResult.Success(new SavePlanProgressResponseDto());
		}

		public async Task<ServiceResult<DeletePlanResponseDto>> DeletePlanAsync(DeletePlanRequestDto request, CancellationToken cancellationToken)
		{
			// Null or empty ids are rejected before reaching the manager, and are reported as an
			// internal error, not as an invalid request.
			if (StringUtility.IsNullOrEmpty(request.PlanId))
				return ServiceResult.Failure(ServiceErrors.CreateInternalError("Cannot delete null or empty plan id"));

			m_guidedLearningManager.DeletePlan(request.PlanId);
			return ServiceResult.Success(new DeletePlanResponseDto());
		}

		readonly GuidedLearningManager m_guidedLearningManager;
		readonly LearningApiMapper m_mapper;
		readonly CoursesCallbacksApi m_coursesCallbacksApi;
		/// <summary>
		/// Held by CanMergeTemplatesAsync and CreateMergedPlanAsync around their whole create,
		/// merge and delete sequence.
		/// </summary>
		readonly object m_mergeLock;
	}
}

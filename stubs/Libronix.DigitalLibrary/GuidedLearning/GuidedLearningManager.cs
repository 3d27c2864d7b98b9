// Stand-in for the guided-learning engine (Libronix.DigitalLibrary.GuidedLearning.GuidedLearningManager):
// fetches course templates through the template client, checks their requirements through the
// host's checker, creates plans from templates, saves their progress, deletes and lists them, all
// kept under GuidedLearningManagerPath, and makes the sync client that syncs the plans.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;
using Libronix.Globalization;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Torbevex.GuidedLearningApi.Sync.v1.Http;
using Torbevex.GuidedLearningApi.v1;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningManager : IDisposable
	{
		static Logger Log { get; } = LogManager.GetLogger("GuidedLearningManager");

		public GuidedLearningManager(GuidedLearningManagerSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));

			m_settings = settings;
			m_store = new GuidedLearningStore(settings.GuidedLearningManagerPath);
		}

		public void SetTemplateClient(GuidedLearningTemplateClient templateClient) => m_templateClient = templateClient;

		public void SetRequirementChecker(IGuidedLearningTemplateRequirementChecker checker)
		{
			lock (m_checksLock)
			{
				m_checker = checker;
				m_checks.Clear();
			}
		}

		/// <summary>
		/// Forgets every requirement answer and checks all templates again in the background.
		/// </summary>
		public void SetRequirementsCheckNeeded()
		{
			lock (m_checksLock)
			{
				m_checks.Clear();
				m_checker?.ResetCache();
				m_checkTask = Task.Run(() =>
				{
					foreach (var template in GetTemplates())
						GetCheck(template, WorkState.FromCancellationToken(CancellationToken.None));
				});
			}
		}

		/// <summary>
		/// Waits for the background requirement check, but no longer than the timeout.
		/// </summary>
		public async Task DelayUntilHasCheckedRequirements(TimeSpan timeout, IWorkState workState)
		{
			Task checkTask;
			lock (m_checksLock)
				checkTask = m_checkTask;
			if (checkTask != null)
				await Task.WhenAny(checkTask, Task.Delay(timeout, workState.CancellationToken)).ConfigureAwait(false);
		}

		/// <summary>
		/// Fetches the templates (all of them, or only the given tokens) and keeps them. A full
		/// fetch replaces the kept set; a failed fetch keeps what was there.
		/// </summary>
		public GuidedLearningWork UpdateTemplates(IWorkState workState, IReadOnlyList<string> tokens)
		{
			return new GuidedLearningWork(Task.Run(async () =>
			{
				if (m_templateClient == null)
					return;
				string eTag;
				lock (m_store.Lock)
					eTag = m_store.Data.TemplatesETag;
				var result = await m_templateClient.GetTemplatesAsync(tokens, eTag, workState.CancellationToken).ConfigureAwait(false);
				if (result.IsFailure)
				{
					Log.Error("Updating templates failed: {0}", result.Error.Message);
					return;
				}
				if (result.Value.Templates == null)
					return;

				lock (m_store.Lock)
				{
					var templates = tokens == null ? new List<GuidedLearningTemplateDto>() : GetTemplates().Where(x => !result.Value.Templates.Any(y => y.Token == x.Token)).ToList();
					templates.AddRange(result.Value.Templates);
					m_store.Data.Templates = templates.Select(x => ServiceJsonUtility.ToJson(x)).ToList();
					// a plan synced down before its template was kept takes the template now
					foreach (var plan in m_store.Data.Plans.Where(x => x.TemplateJson == null))
					{
						var template = templates.FirstOrDefault(x => x.Token == plan.TemplateToken);
						if (template != null)
							ApplyTemplate(plan, template);
					}
					if (tokens == null)
						m_store.Data.TemplatesETag = result.Value.ETag;
					m_store.Save();
				}
			}));
		}

		/// <summary>
		/// The user's plans (started or completed), then the templates that have no plan.
		/// </summary>
		public IReadOnlyList<GuidedLearningOverviewPlanInfo> GetOverviewPlanInfos(Culture culture, IWorkState workState)
		{
			var templates = GetTemplates();
			List<(string Id, string Title, DateTime Modified, bool IsComplete, GuidedLearningTemplateDto Template)> plans;
			lock (m_store.Lock)
			{
				plans = m_store.Data.Plans.Where(x => x.TemplateJson != null)
					.Select(x => (x.Id, x.Title, x.Modified, x.CompletedScreens.Count != 0 && x.CompletedScreens.All(c => c), templates.FirstOrDefault(t => t.Token == x.TemplateToken) ?? ReadTemplate(x.TemplateJson)))
					.OrderByDescending(x => x.Modified).ToList();
			}

			var infos = plans.Select(x => CreateOverviewPlanInfo(x.Template, x.IsComplete ? GuidedLearningOverviewPlanInfoKind.CompletedPlan : GuidedLearningOverviewPlanInfoKind.StartedPlan, x.Id, x.Title, x.Modified, workState)).ToList();
			infos.AddRange(templates.Where(x => !plans.Any(p => p.Template.Token == x.Token))
				.Select(x => CreateOverviewPlanInfo(x, GuidedLearningOverviewPlanInfoKind.Template, null, x.Title, GuidedLearningTemplateConverter.ParseVersion(x.Version), workState))
				.OrderBy(x => x.SortTitle, StringComparer.OrdinalIgnoreCase));
			return infos.AsReadOnly();
		}

		/// <summary>
		/// The latest kept version of a template, or null when there is none.
		/// </summary>
		public GuidedLearningTemplateData GetTemplateData(string token, Culture culture)
		{
			var template = GetTemplates().FirstOrDefault(x => x.Token == token);
			return template == null ? null : ToTemplateData(template);
		}

		/// <summary>
		/// The plan, with the template version it was made from, or null when there is no such plan.
		/// </summary>
		public GuidedLearningPlanData GetPlanData(string planId, Culture culture)
		{
			lock (m_store.Lock)
			{
				var plan = m_store.Data.Plans.FirstOrDefault(x => x.Id == planId);
				return plan?.TemplateJson == null ? null : ToPlanData(plan);
			}
		}

		/// <summary>
		/// Makes a plan from the latest version of a template; null when the template is not kept.
		/// Without sessions, the template's first session division is used.
		/// </summary>
		public GuidedLearningPlanData CreatePlan(string templateToken, string title, GuidedLearningPlanScheduleSettings scheduleSettings, IReadOnlyList<GuidedLearningPlanSessionData> sessions, Culture culture)
		{
			var template = GetTemplates().FirstOrDefault(x => x.Token == templateToken);
			if (template == null)
				return null;

			lock (m_store.Lock)
			{
				var plan = CreatePlanRecord(template, title ?? template.Title, DateTime.UtcNow);
				if (sessions != null && sessions.Count != 0)
				{
					var ordered = sessions.GroupBy(x => x.StartScreenIndex).OrderBy(x => x.Key).ToList();
					plan.SessionStartScreenIndexes = ordered.Select(x => x.Key).ToList();
					plan.SessionCompleteTimes = ordered.Select(x => x.First().CompleteTime).ToList();
				}
				plan.ScheduleKind = scheduleSettings?.Kind ?? GuidedLearningPlanScheduleSettingsKind.OwnPace;
				plan.ScheduleSkip = scheduleSettings?.Skip ?? 0;
				m_store.Save();
				return ToPlanData(plan);
			}
		}

		public void SavePlanProgress(string planId, GuidedLearningPlanProgress progress)
		{
			if (progress == null)
				throw new ArgumentNullException(nameof(progress));

			lock (m_store.Lock)
			{
				var plan = m_store.Data.Plans.FirstOrDefault(x => x.Id == planId) ?? throw new ArgumentException($"Plan '{planId}' not found.", nameof(planId));
				plan.CurrentScreenIndex = progress.CurrentScreenIndex;
				plan.CompletedScreens = progress.CompletedScreens.ToList();
				plan.ElapsedSeconds = progress.ElapsedSeconds;
				plan.Modified = DateTime.UtcNow;
				plan.Progress.SetModified();
				m_store.Save();
			}
		}

		/// <summary>
		/// Deletes the plan; a plan already on the sync server leaves its deletion to be uploaded.
		/// </summary>
		public void DeletePlan(string planId)
		{
			lock (m_store.Lock)
			{
				var plan = m_store.Data.Plans.FirstOrDefault(x => x.Id == planId);
				if (plan == null)
					return;
				m_store.Data.Plans.Remove(plan);
				if (plan.DocId != null)
					m_store.Data.DeletedDocuments.Add(new DeletedDocumentRecord { DocId = plan.DocId, Version = plan.Heading.Version, Modified = DateTime.UtcNow });
				m_store.Save();
			}
		}

		/// <summary>
		/// Makes the client that syncs the plans' headings and progress with the sync service.
		/// </summary>
		public ISyncClient CreateSyncClient(HttpClientServiceSettings settings, IUserEventManager userEventManager)
		{
			return new GuidedLearningSyncClient(() => new GuidedLearningManagerSyncRepository(this), new HttpClientGuidedLearningSyncApi(settings), null, userEventManager);
		}

		public void Dispose()
		{
			Task checkTask;
			lock (m_checksLock)
				checkTask = m_checkTask;
			checkTask?.Wait(TimeSpan.FromSeconds(5));
		}

		internal GuidedLearningStore Store => m_store;

		internal List<GuidedLearningTemplateDto> GetTemplates()
		{
			lock (m_store.Lock)
				return m_store.Data.Templates.Select(ReadTemplate).ToList();
		}

		internal PlanRecord CreatePlanRecord(GuidedLearningTemplateDto template, string title, DateTime modified)
		{
			var externalId = Guid.NewGuid();
			var plan = new PlanRecord
			{
				InternalId = m_store.Data.NextInternalId++,
				Id = externalId.ToLowerNoDashString(),
				ExternalId = externalId,
				Title = title,
				TemplateToken = template.Token,
				TemplateVersion = template.Version,
				ScheduleKind = GuidedLearningPlanScheduleSettingsKind.OwnPace,
				CurrentScreenIndex = 0,
				Modified = modified,
			};
			ApplyTemplate(plan, template);
			m_store.Data.Plans.Add(plan);
			return plan;
		}

		/// <summary>
		/// The plan keeps the template, takes its first session division and has a completed flag per screen (the
		/// screens already completed stay so).
		/// </summary>
		static void ApplyTemplate(PlanRecord plan, GuidedLearningTemplateDto template)
		{
			var firstDivision = template.SessionDivisions?.FirstOrDefault(x => x?.ScreenIndexes != null && x.ScreenIndexes.Count != 0)?.ScreenIndexes;
			var starts = (firstDivision ?? new[] { 0 }).Distinct().OrderBy(x => x).ToList();
			plan.TemplateJson = ServiceJsonUtility.ToJson(template);
			plan.SessionStartScreenIndexes = starts;
			plan.SessionCompleteTimes = starts.Select(x => default(DateTime?)).ToList();
			plan.CompletedScreens = Enumerable.Range(0, GuidedLearningTemplateConverter.GetScreens(template).Count()).Select(x => x < plan.CompletedScreens.Count && plan.CompletedScreens[x]).ToList();
		}

		static GuidedLearningTemplateDto ReadTemplate(string json) => ServiceJsonUtility.FromJson<GuidedLearningTemplateDto>(json);

		GuidedLearningOverviewPlanInfo CreateOverviewPlanInfo(GuidedLearningTemplateDto template, GuidedLearningOverviewPlanInfoKind kind, string planId, string title, DateTime lastModified, IWorkState workState)
		{
			var check = GetCheck(template, workState);
			var data = GuidedLearningTemplateConverter.ToTemplateData(template, check, m_settings.GetResourceInfo);
			return new GuidedLearningOverviewPlanInfo
			{
				Kind = kind,
				PlanId = planId,
				TemplateToken = template.Token,
				LastModified = lastModified,
				IsRecommended = template.IsRecommended ?? false,
				IsMissingSomeRequirements = check.Requirements.Any(x => x.IsLocked),
				IsMissingAllRequirements = check.Requirements.Count != 0 && check.Requirements.All(x => x.IsLocked),
				ThumbnailImage = data.ThumbnailImage,
				ThumbnailImageUrl = data.ThumbnailImageUrl,
				Language = data.Language,
				Title = title,
				SortTitle = title,
				References = GuidedLearningTemplateConverter.GetReferences(template.References),
				Authors = data.Authors,
				DefaultSessionsCount = data.DefaultSessionsCount,
				AverageSessionMinutes = data.AverageSessionMinutes,
			};
		}

		GuidedLearningTemplateData ToTemplateData(GuidedLearningTemplateDto template) =>
			GuidedLearningTemplateConverter.ToTemplateData(template, GetCheck(template, WorkState.FromCancellationToken(CancellationToken.None)), m_settings.GetResourceInfo);

		GuidedLearningPlanData ToPlanData(PlanRecord plan)
		{
			var template = ReadTemplate(plan.TemplateJson);
			var check = GetCheck(template, WorkState.FromCancellationToken(CancellationToken.None));
			return new GuidedLearningPlanData
			{
				Id = plan.Id,
				Title = plan.Title,
				TemplateData = GuidedLearningTemplateConverter.ToTemplateData(template, check, m_settings.GetResourceInfo),
				Entries = GuidedLearningTemplateConverter.CreatePlanEntries(template, plan.Title, plan.SessionStartScreenIndexes, check).AsReadOnly(),
				SessionDates = plan.SessionCompleteTimes.Where(x => x != null).Select(x => x.Value).ToList().AsReadOnly(),
				ScheduleSettings = new GuidedLearningPlanScheduleSettings(plan.ScheduleKind, plan.ScheduleSkip),
				Progress = new GuidedLearningPlanProgress(plan.CurrentScreenIndex, plan.CompletedScreens, plan.ElapsedSeconds),
			};
		}

		GuidedLearningRequirementsCheck GetCheck(GuidedLearningTemplateDto template, IWorkState workState)
		{
			var key = template.Token + "/" + template.Version;
			IGuidedLearningTemplateRequirementChecker checker;
			lock (m_checksLock)
			{
				if (m_checks.TryGetValue(key, out var known))
					return known;
				checker = m_checker;
			}

			var check = checker == null ? GuidedLearningRequirementsCheck.None : GuidedLearningRequirementsCheck.Run(template, checker, workState);
			lock (m_checksLock)
				m_checks[key] = check;
			return check;
		}

		readonly GuidedLearningManagerSettings m_settings;
		readonly GuidedLearningStore m_store;
		readonly object m_checksLock = new object();
		readonly Dictionary<string, GuidedLearningRequirementsCheck> m_checks = new Dictionary<string, GuidedLearningRequirementsCheck>();
		Task m_checkTask;
		GuidedLearningTemplateClient m_templateClient;
		IGuidedLearningTemplateRequirementChecker m_checker;
	}
}

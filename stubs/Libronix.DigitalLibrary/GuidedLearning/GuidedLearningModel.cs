// Stand-in for the guided-learning engine's model types (Libronix.DigitalLibrary.GuidedLearning):
// templates, plans, entries, screens, progress, schedules and overview rows, with the members
// that LearningApi, LearningApiMapper and LearningPlanUpgradeUtility read.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.DataTypes;
using Libronix.Utility;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	public enum GuidedLearningPlanEntryKind
	{
		None,
		Start,
		Heading,
		Screen,
		SessionEnd,
		End,
		DynamicEntryPoint,
	}

	public enum GuidedLearningPlanScreenKind
	{
		None,
		Command,
		Reference,
		TextRange,
		Unknown,
		Video,
		Web,
	}

	public enum GuidedLearningPlanScheduleSettingsKind
	{
		None,
		OwnPace,
		Daily,
		Weekly,
	}

	public enum GuidedLearningOverviewPlanInfoKind
	{
		None,
		CompletedPlan,
		StartedPlan,
		Template,
	}

	public class GuidedLearningTemplateEntry
	{
		public GuidedLearningPlanEntryKind Kind { get; set; }
		public int Depth { get; set; }
		public string Title { get; set; }
		public string ScreenCategory { get; set; }
	}

	/// <summary>
	/// A plan entry is a template entry placed in a session; screens carry their index and data.
	/// </summary>
	public sealed class GuidedLearningPlanEntry : GuidedLearningTemplateEntry
	{
		public int? SessionIndex { get; set; }
		public int? ScreenIndex { get; set; }
		public GuidedLearningPlanScreenData ScreenData { get; set; }
	}

	public sealed class GuidedLearningPlanScreenData
	{
		public string Category { get; set; }
		public GuidedLearningPlanScreenKind Kind { get; set; }
		public string ResourceId { get; set; }
		public string SavedTextRange { get; set; }
		public Uri VideoPageUri { get; set; }
		public Uri VideoUri { get; set; }
		public Uri CommandUri { get; set; }
		public Uri WebUri { get; set; }
		public bool IsLoadable { get; set; }
	}

	public sealed class GuidedLearningPlanProgress
	{
		public GuidedLearningPlanProgress(int? currentScreenIndex, IEnumerable<bool> completedScreens, int elapsedSeconds)
		{
			CurrentScreenIndex = currentScreenIndex;
			CompletedScreens = (completedScreens ?? Enumerable.Empty<bool>()).ToList().AsReadOnly();
			ElapsedSeconds = elapsedSeconds;
		}

		public int? CurrentScreenIndex { get; }
		public ReadOnlyCollection<bool> CompletedScreens { get; }
		public int ElapsedSeconds { get; }
	}

	public sealed class GuidedLearningPlanScheduleSettings
	{
		public GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind kind, int skip)
		{
			Kind = kind;
			Skip = skip;
		}

		public static GuidedLearningPlanScheduleSettings CreateOwnPace() => new GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind.OwnPace, 0);

		public GuidedLearningPlanScheduleSettingsKind Kind { get; }
		public int Skip { get; }
	}

	public sealed class GuidedLearningPlanSessionData
	{
		public GuidedLearningPlanSessionData(int startScreenIndex, DateTime? completeTime)
		{
			StartScreenIndex = startScreenIndex;
			CompleteTime = completeTime;
		}

		public int StartScreenIndex { get; }
		public DateTime? CompleteTime { get; }
	}

	public sealed class GuidedLearningPlanSessionInfo
	{
		public IReadOnlyList<GuidedLearningPlanScreenInfo> Screens { get; set; }
		public DateTime? SessionDate { get; set; }
	}

	public sealed class GuidedLearningPlanScreenInfo
	{
		public string Title { get; set; }
		public int Index { get; set; }
	}

	public sealed class GuidedLearningThumbnailImageData
	{
		public string Location { get; set; }
		public bool IsBanner { get; set; }
	}

	public sealed class GuidedLearningTemplateRequirement
	{
		public bool IsLocked { get; set; }
		public string Title { get; set; }
		public string CommandUri { get; set; }
		public LanguageName? Language { get; set; }
		public string ResourceId { get; set; }
	}

	public sealed class GuidedLearningTemplateSessionDivisionData
	{
		public IReadOnlyList<int> SessionStartScreenIndexes { get; set; }
	}

	public sealed class GuidedLearningSuggestedResource
	{
		public string ResourceId { get; set; }
		public int Count { get; set; }
		public string Title { get; set; }
		public bool IsLocked { get; set; }
	}

	public sealed class GuidedLearningTemplateData
	{
		public string Token { get; set; }
		public string Version { get; set; }
		public string ResourceId { get; set; }
		public GuidedLearningThumbnailImageData ThumbnailImage { get; set; }
		public string ThumbnailImageUrl { get; set; }
		public LanguageName? Language { get; set; }
		public string Title { get; set; }
		public IReadOnlyList<string> Authors { get; set; }
		public int DefaultSessionsCount { get; set; }
		public int? AverageSessionMinutes { get; set; }
		public GuidedLearningPlanScheduleSettings DefaultScheduleSettings { get; set; }
		public IReadOnlyList<GuidedLearningTemplateRequirement> Requirements { get; set; }
		public IReadOnlyList<GuidedLearningSuggestedResource> SuggestedResources { get; set; }
		public IReadOnlyList<GuidedLearningTemplateEntry> Entries { get; set; }
		public IReadOnlyList<GuidedLearningTemplateSessionDivisionData> PossibleSessionDivisions { get; set; }
	}

	public sealed class GuidedLearningPlanData
	{
		public string Id { get; set; }
		public string Title { get; set; }
		public GuidedLearningTemplateData TemplateData { get; set; }
		public IReadOnlyList<GuidedLearningPlanEntry> Entries { get; set; }
		public IReadOnlyList<DateTime> SessionDates { get; set; }
		public GuidedLearningPlanScheduleSettings ScheduleSettings { get; set; }
		public GuidedLearningPlanProgress Progress { get; set; }
	}

	public sealed class GuidedLearningOverviewPlanInfo
	{
		public GuidedLearningOverviewPlanInfoKind Kind { get; set; }
		public string PlanId { get; set; }
		public string TemplateToken { get; set; }
		public DateTime LastModified { get; set; }
		public bool IsRecommended { get; set; }
		public bool IsMissingSomeRequirements { get; set; }
		public bool IsMissingAllRequirements { get; set; }
		public GuidedLearningThumbnailImageData ThumbnailImage { get; set; }
		public string ThumbnailImageUrl { get; set; }
		public LanguageName? Language { get; set; }
		public string Title { get; set; }
		public string SortTitle { get; set; }
		public IReadOnlyList<DataTypeReference> References { get; set; }
		public IReadOnlyList<string> Authors { get; set; }
		public int DefaultSessionsCount { get; set; }
		public int? AverageSessionMinutes { get; set; }
	}
}

// Stand-in for the guided-learning engine's reading of templates (Libronix.DigitalLibrary.GuidedLearning):
// turns a Guided Learning API template into the engine's template data, and lays a template's
// screens out into the sessions of a plan.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Libronix.DataTypes;
using Libronix.Utility;
using Torbevex.GuidedLearningApi.v1;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	internal static class GuidedLearningTemplateConverter
	{
		/// <summary>
		/// The template's headings and screens in reading order, with their depth.
		/// </summary>
		public static IEnumerable<(GuidedLearningTemplateEntryDto Entry, int Depth)> Flatten(IEnumerable<GuidedLearningTemplateEntryDto> entries, int depth = 0)
		{
			foreach (var entry in entries ?? Enumerable.Empty<GuidedLearningTemplateEntryDto>())
			{
				if (entry?.Heading == null && entry?.Screen == null)
					continue;
				yield return (entry, depth);
				if (entry.Heading != null)
				{
					foreach (var child in Flatten(entry.Heading.Entries, depth + 1))
						yield return child;
				}
			}
		}

		public static IEnumerable<GuidedLearningTemplateScreenDto> GetScreens(GuidedLearningTemplateDto template) =>
			Flatten(template.Entries).Where(x => x.Entry.Screen != null).Select(x => x.Entry.Screen);

		public static IEnumerable<string> GetResourceIds(GuidedLearningTemplateDto template) =>
			GetScreens(template).Select(x => x.TextRange?.ResourceId ?? x.Reference?.ResourceId)
				.Concat(template.AssociatedResourceIds ?? Array.Empty<string>())
				.Concat((template.Requirements ?? Array.Empty<GuidedLearningTemplateRequirementDto>()).Select(x => x?.Resource?.ResourceId))
				.Where(x => x != null).Distinct();

		public static GuidedLearningTemplateData ToTemplateData(GuidedLearningTemplateDto template, GuidedLearningRequirementsCheck check, Func<string, string, string> getResourceInfo)
		{
			var screens = GetScreens(template).ToList();
			var divisions = (template.SessionDivisions ?? Array.Empty<GuidedLearningTemplateSessionDivisionDto>())
				.Where(x => x?.ScreenIndexes != null)
				.Select(x => new GuidedLearningTemplateSessionDivisionData { SessionStartScreenIndexes = x.ScreenIndexes.ToList().AsReadOnly() })
				.ToList();
			return new GuidedLearningTemplateData
			{
				Token = template.Token,
				Version = template.Version,
				ResourceId = template.ResourceId,
				ThumbnailImage = template.ThumbnailImageUrl == null ? null : new GuidedLearningThumbnailImageData { Location = template.ThumbnailImageUrl },
				ThumbnailImageUrl = template.ThumbnailImageUrl,
				Language = GetLanguage(template.Language),
				Title = template.Title,
				Authors = (template.Authors ?? Array.Empty<string>()).ToList().AsReadOnly(),
				DefaultSessionsCount = divisions.FirstOrDefault()?.SessionStartScreenIndexes.Count ?? 1,
				AverageSessionMinutes = template.AverageSessionMinutes,
				DefaultScheduleSettings = GetScheduleSettings(template.SessionRecurrence),
				Requirements = check.Requirements,
				SuggestedResources = screens.Select(x => x.TextRange?.ResourceId ?? x.Reference?.ResourceId)
					.Concat(template.AssociatedResourceIds ?? Array.Empty<string>())
					.Where(x => x != null)
					.GroupBy(x => x)
					.Select(x => new GuidedLearningSuggestedResource { ResourceId = x.Key, Count = x.Count(), Title = getResourceInfo?.Invoke(x.Key, "title"), IsLocked = check.LockedResourceIds.Contains(x.Key) })
					.ToList().AsReadOnly(),
				Entries = Flatten(template.Entries)
					.Select(x => new GuidedLearningTemplateEntry
					{
						Kind = x.Entry.Screen != null ? GuidedLearningPlanEntryKind.Screen : GuidedLearningPlanEntryKind.Heading,
						Depth = x.Depth,
						Title = x.Entry.Screen?.Title ?? x.Entry.Heading.Title,
						ScreenCategory = x.Entry.Screen?.Category,
					})
					.ToList().AsReadOnly(),
				PossibleSessionDivisions = divisions.AsReadOnly(),
			};
		}

		/// <summary>
		/// Lays the template out as a plan: a start entry, the headings and screens of each session
		/// followed by a session end, and an end entry. A heading belongs to the session of the
		/// screen that follows it.
		/// </summary>
		public static List<GuidedLearningPlanEntry> CreatePlanEntries(GuidedLearningTemplateDto template, string planTitle, IReadOnlyList<int> sessionStarts, GuidedLearningRequirementsCheck check)
		{
			var flattened = Flatten(template.Entries).ToList();
			var entries = new List<GuidedLearningPlanEntry> { new GuidedLearningPlanEntry { Kind = GuidedLearningPlanEntryKind.Start, Title = planTitle, SessionIndex = 0 } };
			var currentSession = 0;
			var screenIndex = 0;
			for (var position = 0; position < flattened.Count; position++)
			{
				var (entry, depth) = flattened[position];
				var nextScreenIndex = screenIndex;
				var session = Math.Max(0, sessionStarts.Count(x => x <= nextScreenIndex) - 1);
				if (session > currentSession && flattened.Skip(position).Any(x => x.Entry.Screen != null))
				{
					entries.Add(new GuidedLearningPlanEntry { Kind = GuidedLearningPlanEntryKind.SessionEnd, SessionIndex = currentSession });
					currentSession = session;
				}

				var screen = entry.Screen;
				entries.Add(new GuidedLearningPlanEntry
				{
					Kind = screen != null ? GuidedLearningPlanEntryKind.Screen : GuidedLearningPlanEntryKind.Heading,
					Title = screen?.Title ?? entry.Heading.Title,
					Depth = depth,
					ScreenCategory = screen?.Category,
					SessionIndex = currentSession,
					ScreenIndex = screen != null ? screenIndex++ : null,
					ScreenData = screen == null ? null : GetScreenData(screen, check),
				});
			}
			entries.Add(new GuidedLearningPlanEntry { Kind = GuidedLearningPlanEntryKind.SessionEnd, SessionIndex = currentSession });
			entries.Add(new GuidedLearningPlanEntry { Kind = GuidedLearningPlanEntryKind.End, Title = planTitle });
			return entries;
		}

		public static LanguageName? GetLanguage(string language) => string.IsNullOrEmpty(language) ? null : LanguageName.TryCreate(language);

		public static IReadOnlyList<DataTypeReference> GetReferences(IEnumerable<string> references) =>
			(references ?? Array.Empty<string>()).Select(DataTypeUtility.TryLoadReference).Where(x => x != null).ToList().AsReadOnly();

		public static DateTime ParseVersion(string version) =>
			DateTime.TryParse(version, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date) ? date : DateTime.MinValue;

		static GuidedLearningPlanScheduleSettings GetScheduleSettings(GuidedLearningSessionRecurrenceDto recurrence)
		{
			if (recurrence?.Kind == GuidedLearningSessionRecurrenceKind.Daily)
				return new GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind.Daily, recurrence.Daily?.Skip ?? 0);
			if (recurrence?.Kind == GuidedLearningSessionRecurrenceKind.Weekly)
				return new GuidedLearningPlanScheduleSettings(GuidedLearningPlanScheduleSettingsKind.Weekly, recurrence.Weekly?.Skip ?? 0);
			return GuidedLearningPlanScheduleSettings.CreateOwnPace();
		}

		static GuidedLearningPlanScreenData GetScreenData(GuidedLearningTemplateScreenDto screen, GuidedLearningRequirementsCheck check)
		{
			var resourceId = screen.TextRange?.ResourceId ?? screen.Reference?.ResourceId;
			return new GuidedLearningPlanScreenData
			{
				Category = screen.Category,
				Kind = GetScreenKind(screen.Kind),
				ResourceId = resourceId,
				// a reference screen keeps its reference where a text-range screen keeps its range
				SavedTextRange = screen.TextRange?.Saved ?? screen.Reference?.Raw,
				VideoPageUri = GetUri(screen.Video?.PageUrl),
				VideoUri = GetUri(screen.Video?.VideoUrl),
				CommandUri = GetUri(screen.Command?.Value),
				WebUri = GetUri(screen.Web?.Url),
				IsLoadable = resourceId == null || !check.LockedResourceIds.Contains(resourceId),
			};
		}

		static GuidedLearningPlanScreenKind GetScreenKind(GuidedLearningTemplateScreenKind? kind)
		{
			if (kind == null)
				return GuidedLearningPlanScreenKind.None;
			if (kind == GuidedLearningTemplateScreenKind.TextRange)
				return GuidedLearningPlanScreenKind.TextRange;
			if (kind == GuidedLearningTemplateScreenKind.Reference)
				return GuidedLearningPlanScreenKind.Reference;
			if (kind == GuidedLearningTemplateScreenKind.Video)
				return GuidedLearningPlanScreenKind.Video;
			if (kind == GuidedLearningTemplateScreenKind.Command)
				return GuidedLearningPlanScreenKind.Command;
			if (kind == GuidedLearningTemplateScreenKind.Web)
				return GuidedLearningPlanScreenKind.Web;
			return GuidedLearningPlanScreenKind.Unknown;
		}

		static Uri GetUri(string uri) => uri != null && Uri.TryCreate(uri, UriKind.Absolute, out var result) ? result : null;
	}
}

/*
 * Merges progress from several guided learning plans into one target plan, and can replace an
 * own-paced plan with a fresh plan built from the current template. TryMergePlans lines each
 * source's screen and entry-point entries up against a window of the target's entries, matching on
 * kind, title and category. It then maps the source's completed and current screens through that
 * alignment, adds up elapsed seconds and saves the result through the manager. UpgradePlan uses
 * CanUpgradePlan as its gate, builds a new plan with CreatePlan, copies the old progress onto it
 * and deletes the old plan. All plan state lives in the manager; the class holds only a logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Libronix.DigitalLibrary.GuidedLearning;
using Libronix.Globalization;
using Libronix.Utility;
using Libronix.Utility.Logging;

namespace Shared.Api
{

    public static class LearningPlanUpgradeUtility
    {
        static Logger Log { get; } = LogManager.GetLogger("LearningPlanUpgradeUtility");

        /// <summary>
        /// Returns false as soon as one eligible source cannot be aligned, and nothing is saved
        /// before every source is handled, so a false result leaves stored progress untouched.
        /// Sources with no entries, or with more entries than the target, are skipped without
        /// failing. Returns true without saving when no screen ends up completed.
        /// </summary>
        public static bool TryMergePlans(GuidedLearningManager guidedLearningManager, GuidedLearningPlanData mergeTarget, IReadOnlyList<GuidedLearningPlanData> mergeSources)
        {
            if (guidedLearningManager == null)
                throw new ArgumentNullException(nameof(guidedLearningManager));
            if (mergeTarget == null)
                throw new ArgumentNullException(nameof(mergeTarget));
            if (mergeSources == null)
                throw new ArgumentNullException(nameof(mergeSources));

            Log.Info("Merging " + StringUtility.Join(mergeSources.Select(x => x.Id + ":" + x.TemplateData.Token), ", ")
                + " into " + mergeTarget.Id + ":" + mergeTarget.TemplateData.Token);

            // Collects the indexes the target already marks complete, so [true, false, true] gives
            // {0, 2}; sources add to the same set, so a screen completed in several plans counts
            // once.
            var mergedPlanCompletedScreenIndexes = mergeTarget.Progress.CompletedScreens.Select((isComplete, index) =>
                !isComplete ? (int?) null : index)
                .WhereNotNull().ToSet();
            var mergedElapsedTimeSeconds = mergeTarget.Progress.ElapsedSeconds;
            // If the target has no current screen this stays null, because comparing a larger
            // index with a null int? below is false.
            int? mergedCurrentScreenIndex = mergeTarget.Progress?.CurrentScreenIndex;

            foreach (var mergeSource in mergeSources
                .Where(x => x.Entries.Count > 0 && x.Entries.Count <= mergeTarget.Entries.Count))
            {
                int? offsetToTarget = null;
                var screenOffsets = new Dictionary<int, int>();

                var sourceEntries = mergeSource.Entries
                    .Where(x => x.Kind == GuidedLearningPlanEntryKind.Screen || x.Kind == GuidedLearningPlanEntryKind.DynamicEntryPoint).ToList();

                // Slides the source's screen and entry-point entries along the target, taking the
                // first offset where every source screen has a target screen and every pair matches
                // by kind, title and category. With 3 source
                // entries and 5 target entries, offsets 0, 1 and 2 are tried.
                for (var targetIndex = 0; targetIndex <= mergeTarget.Entries.Count - mergeSource.Entries.Count; targetIndex++)
                {
                    // check all entries lined up
                    var mergeTargetEntries = mergeTarget.Entries.Skip(targetIndex)
                        .Where(x => x.Kind == GuidedLearningPlanEntryKind.Screen || x.Kind == GuidedLearningPlanEntryKind.DynamicEntryPoint).Take(sourceEntries.Count).ToList();
                    // Zip stops at the shorter list, which is why the count check below is needed
                    // before accepting the window.
                    var zip = sourceEntries.Zip(mergeTargetEntries).ToReadOnlyCollection();

                    if (mergeTargetEntries.Count == sourceEntries.Count && zip.All(x => DoScreensMatch(x.First, x.Second)))
                    {
                        offsetToTarget = targetIndex;
                        // Maps source screen index to target screen index for aligned pairs where
                        // both sides have one; source screen 0 aligned with target screen 4 gives
                        // 0→4.
                        screenOffsets = zip.Where(x => x.First.ScreenIndex.HasValue && x.Second.ScreenIndex.HasValue).ToDictionary(x => x.First.ScreenIndex.Value, x => x.Second.ScreenIndex.Value);
                        break;
                    }
                }

                if (offsetToTarget == null)
                {
                    // couldn't figure out a way to apply this update, bail on the rest
                    Log.Info("Failed to compute a merge offset merging " + mergeSource.Id + " into " + mergeTarget.Id + ":" + mergeTarget.TemplateData.Token);
                    return false;
                }

                // When the source has no progress or no completed list, the null-lifted comparison
                // is false and the loop does not run.
                for (var index = 0; index < mergeSource.Progress?.CompletedScreens?.Count; index++)
                {
                    if (mergeSource.Progress.CompletedScreens[index] && screenOffsets.TryGetValue(index, out var targetScreenIndex))
                    {
                        // Indexes absent from the offset map, which holds only the pairs where
                        // both sides have a screen index, are skipped.
                        mergedPlanCompletedScreenIndexes.Add(targetScreenIndex);
                    }
                }

                // The current screen only moves forward: a target current of 2 and a source
                // current mapping to 5 gives 5, while a mapping to 1 keeps 2.
                if (mergeSource.Progress.CurrentScreenIndex != null &&
                    screenOffsets.TryGetValue(mergeSource.Progress.CurrentScreenIndex.Value, out var currentTargetIndex) &&
                    currentTargetIndex > mergedCurrentScreenIndex)
                {
                    mergedCurrentScreenIndex = currentTargetIndex;
                }

                // Elapsed time is the target's seconds plus those of every aligned source.
                mergedElapsedTimeSeconds += mergeSource.Progress.ElapsedSeconds;
            }

            // When no screen is complete anywhere, nothing is saved, so merged current screen and
            // elapsed time are dropped as well.
            if (mergedPlanCompletedScreenIndexes.Count > 0)
            {
                // The list runs only to the highest completed index; {0, 2, 4} gives [true, false,
                // true, false, true].
                var completedScreens = Enumerable.Repeat(false, mergedPlanCompletedScreenIndexes.Max() + 1).ToList();
                foreach (var completedIndex in mergedPlanCompletedScreenIndexes)
                    completedScreens[completedIndex] = true;
                var mergedProgressData = new GuidedLearningPlanProgress(
                    mergedCurrentScreenIndex,
                    completedScreens.AsReadOnly(),
                    mergedElapsedTimeSeconds);
                // Replaces the target's saved progress with the merged values.
                guidedLearningManager.SavePlanProgress(mergeTarget.Id, mergedProgressData);
            }

            return true;
        }

        /// <summary>
        /// True only when a template exists for the plan's token in the current culture, its
        /// version is not shown to be older or equal, the plan is own-paced, and the template has
        /// at least as many content entries.
        /// </summary>
        public static bool CanUpgradePlan(GuidedLearningManager guidedLearningManager, GuidedLearningPlanData plan)
        {
            if (plan == null)
                return false;

            // get up to date template to compare with plan
            var templateData = guidedLearningManager.GetTemplateData(plan.TemplateData.Token, Culture.Current);

            if (templateData == null)
                return false; // can't upgrade without template

            // if the plan's version is newer than the template then don't downgrade
            var planVersionTime = DateTimeUtility.TryParseIso8601(plan.TemplateData.Version);
            var templateVersionTime = DateTimeUtility.TryParseIso8601(templateData.Version);
            // If either version fails to parse, this check is skipped and the upgrade can go
            // ahead.
            if (templateVersionTime != null && planVersionTime != null && templateVersionTime <= planVersionTime)
                return false;

            // don't touch plans with custom pacing because we can't upgrade the schedule correctly
            if (plan.ScheduleSettings.Kind != GuidedLearningPlanScheduleSettingsKind.OwnPace)
                return false;

            // if the template has fewer content screens (dynamic entry points or screens) than the plan then don't update
            var planScreenEntries = plan.Entries.Where(x => x.Kind == GuidedLearningPlanEntryKind.Screen || x.Kind == GuidedLearningPlanEntryKind.DynamicEntryPoint).ToList();
            var templateScreenEntries = templateData.Entries.Where(x => x.Kind == GuidedLearningPlanEntryKind.Screen || x.Kind == GuidedLearningPlanEntryKind.DynamicEntryPoint).ToList();

            // Equal counts still allow the upgrade.
            return templateScreenEntries.Count >= planScreenEntries.Count;
        }

        /// <summary>
        /// The new plan always gets an own-pace schedule; with no session divisions in the template
        /// the session list is empty.
        /// </summary>
        public static GuidedLearningPlanData CreatePlan(GuidedLearningManager guidedLearningManager, GuidedLearningTemplateData templateData)
        {
            // One session is made per start screen of the first (default) session division, each
            // with no date.
            var sessions = templateData.PossibleSessionDivisions
                .Take(1).SelectMany(x => x.SessionStartScreenIndexes)
                .Select(x => new GuidedLearningPlanSessionData(x, null)).ToReadOnlyCollection();
            return guidedLearningManager.CreatePlan(
                templateData.Token,
                templateData.Title,
                GuidedLearningPlanScheduleSettings.CreateOwnPace(),
                sessions,
                Culture.Current);
        }

        /// <summary>
        /// Returns the input plan with false when it cannot be upgraded, or the reloaded new plan
        /// with true; the old plan is deleted only in the second case.
        /// </summary>
        public static (GuidedLearningPlanData plan, bool didUpgrade) UpgradePlan(GuidedLearningManager guidedLearningManager, GuidedLearningPlanData plan)
        {
            if (plan == null)
                return (null, false);

            // get up to date template to copy to plan
            var templateData = guidedLearningManager.GetTemplateData(plan.TemplateData.Token, Culture.Current);

            // Passing this check means the template fetched above was not null, since
            // CanUpgradePlan makes the same lookup.
            if (!CanUpgradePlan(guidedLearningManager, plan))
                return (plan, false);

            Log.Info("Upgrading plan " + plan.Id + " for template " + plan.TemplateData.Token +
                     " from " + plan.TemplateData.Version + " to " + templateData.Version);

            // create fresh plan, copy over progress from old plan
            var newPlan = CreatePlan(guidedLearningManager, templateData);
            // Screen indexes from the old plan are reused as they stand against the new plan's
            // screens; CanUpgradePlan only ensures the template has no fewer content entries.
            var progress = new GuidedLearningPlanProgress(
                plan.Progress.CurrentScreenIndex,
                plan.Progress.CompletedScreens,
                plan.Progress.ElapsedSeconds);
            guidedLearningManager.SavePlanProgress(newPlan.Id, progress);

            // The old plan is removed only after the new one exists and holds its progress.
            guidedLearningManager.DeletePlan(plan.Id);
            // Reloaded so the returned data reflects the progress just saved.
            return (guidedLearningManager.GetPlanData(newPlan.Id, Culture.Current), true);
        }

        /// <summary>
        /// Screen index is not compared, so entries at different positions can match; a null on
        /// either side never matches.
        /// </summary>
        private static bool DoScreensMatch(GuidedLearningTemplateEntry left, GuidedLearningTemplateEntry right)
        {
            if (left == null || right == null)
                return false;

            return left.Kind == right.Kind && left.Title == right.Title && left.ScreenCategory == right.ScreenCategory;
        }
    }
}

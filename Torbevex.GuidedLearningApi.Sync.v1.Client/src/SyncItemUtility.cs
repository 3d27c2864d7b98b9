using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Torbevex.GuidedLearningApi.Sync.v1;
using Libronix.Utility;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Contains utility methods for converting back and forth between sync item models such as <c>ScheduleSyncItem</c> and sync item
	/// DTOs such as <c>ScheduleDto</c>.
	/// </summary>
	public static class SyncItemUtility
	{
		/// <summary>
		/// Maps a sync item model to a DTO that can be used to sync a <c>SyncItemGroup</c> to the Torbevex Guided Learning Service.
		/// </summary>
		/// <param name="syncItem">The sync item to map. Can be null; if so, null is returned.</param>
		/// <returns>A <c>SyncItemDto</c> that can be used to create a <c>SyncUp</c> for the Guided Learning Service.</returns>
		public static SyncItemDto MapForUpload(SyncItem syncItem)
		{
			// Upload mapping drops Epoch and the heading's template token, template version and
			// external ID, so only service-owned fields are withheld from a sync up.
			return syncItem == null ? null : Map(syncItem, isUpload: true);
		}

		/// <summary>
		/// Maps a sync item model to a DTO that can be used to sync a <c>SyncItemGroup</c> to and from the Torbevex Guided Learning Service.
		/// This overload is primarily used for storing sync item responses from the service in an encrypted cache.
		/// </summary>
		/// <param name="syncItem">The sync item to map. Can be null; if so, null is returned.</param>
		/// <returns>A <c>SyncItemDto</c> that can be used for a variety of service purposes.</returns>
		public static SyncItemDto MapForDownload(SyncItem syncItem)
		{
			return syncItem == null ? null : Map(syncItem, isUpload: false);
		}

		/// <summary>
		/// Maps a sync item DTO to a model for upload to the Torbevex Guided Learning Service.
		/// </summary>
		/// <param name="syncItem">The DTO to map. Can be null; if so, null is returned.</param>
		/// <returns>A <c>SyncItem</c> that can be used to sync a <c>SyncItemGroup</c> to and from the Torbevex Guided Learning Service.</returns>
		public static SyncItem MapForUpload(SyncItemDto syncItem)
		{
			if (syncItem == null)
				return null;

			// Upload rejects bad input by throwing, unlike download, which wraps it in an
			// InvalidSyncItem so one bad cached or served item does not abort the whole load.
			var validationErrors = GetValidationErrorsForUpload(syncItem);
			if (validationErrors.Count != 0)
				throw new ArgumentException($"syncItem must be a valid sync item. {validationErrors.Join(" ")}", nameof(syncItem));

			return Map(syncItem);
		}

		/// <summary>
		/// Maps a sync item DTO to a model for download from the Torbevex Guided Learning Service.
		/// This overload is primarily used to load sync item data from an encrypted cache.
		/// </summary>
		/// <param name="syncItem">The DTO to map. Can be null; if so, null is returned.</param>
		/// <returns>A <c>SyncItem</c> that can be used to sync a <c>SyncItemGroup</c> to and from the Torbevex Guided Learning Service.</returns>
		public static SyncItem MapForDownload(this SyncItemDto syncItem)
		{
			if (syncItem == null)
				return null;

			// Materialized once because GetValidationErrors is a lazy iterator; counting and then
			// storing it would otherwise run validation twice.
			var validationErrors = GetValidationErrorsForDownload(syncItem).ToReadOnlyCollection();
			if (validationErrors.Count != 0)
				return new InvalidSyncItem(syncItem.Id, validationErrors, syncItem.IsDeleted ?? false, syncItem.Version, syncItem.Epoch, DateTimeOffsetUtility.ParseIso8601(syncItem.ModifiedDate));

			return Map(syncItem);
		}

		/// <summary>
		/// Gets the validation errors for the specified upload.
		/// </summary>
		/// <param name="syncItem">The DTO to validate. Cannot be null.</param>
		/// <returns>A read-only collection of validation errors; it is empty if no errors are found.</returns>
		public static ReadOnlyCollection<string> GetValidationErrorsForUpload(SyncItemDto syncItem)
		{
			return GetValidationErrors(syncItem, isUpload: true).ToReadOnlyCollection();
		}

		/// <summary>
		/// Gets the validation errors for the specified download.
		/// </summary>
		/// <param name="syncItem">The DTO to validate. Cannot be null.</param>
		/// <returns>A read-only collection of validation errors; it is empty if no errors are found.</returns>
		public static ReadOnlyCollection<string> GetValidationErrorsForDownload(SyncItemDto syncItem)
		{
			return GetValidationErrors(syncItem, isUpload: false).ToReadOnlyCollection();
		}

		/// <summary>
		/// Renders a sequence of screen indexes into a string included in a completed screens list as specified by the service API.
		/// </summary>
		/// <param name="completedScreenIndexes">The <c>CompletedScreenIndexes</c> property to render into a string. Can be null.</param>
		/// <returns>A rendered string value for <c>CompletedScreens</c> on the Guided Learning Service, or null.</returns>
		public static string RenderCompletedScreenIndexes(IEnumerable<int> completedScreenIndexes)
		{
			// Sorting first lets the loop detect runs by adjacency; duplicates are kept, and a
			// repeated value is skipped unless it closes a range at the end of the list. For
			// example, 5, 1, 2, 3, 3, 7 renders as "1-3,5,7", and 1, 2, 3, 3 as "1-3".
			var sortedCompletedScreenIndexes = completedScreenIndexes.EmptyIfNull().Order().ToList();

			if (sortedCompletedScreenIndexes.Count == 0)
				return null;

			// Chosen so that previousValue + 1 is below any index of zero or more, which sends the
			// first value into the gap branch and suppresses the leading comma. A first value of
			// -1 would instead be treated as continuing a range.
			const int uninitializedValue = -2;

			var renderedCompletedScreens = new StringBuilder();

			var previousValue = uninitializedValue;
			var isInRange = false;

			for (var ii = 0; ii < sortedCompletedScreenIndexes.Count; ii++)
			{
				var value = sortedCompletedScreenIndexes[ii];

				// Gap branch: close any open range with its last value, then start a new single
				// entry. With 1, 2, 3, 7, the "-" is written at 2 and the 3 is appended here when
				// 7 arrives.
				if (previousValue + 1 < value)
				{
					if (isInRange)
					{
						// ensure that a range gets closed if the previous value started a new range
						renderedCompletedScreens.Append(previousValue);
						isInRange = false;
					}

					// new value is not at all adjacent to previous value
					if (previousValue != uninitializedValue)
						renderedCompletedScreens.Append(",");
					renderedCompletedScreens.Append(value);
				}
				else if (previousValue + 1 == value)
				{
					// Only the dash is written when a run starts; the run's final value is written
					// either when the next gap appears or at the end of the list.
					if (!isInRange)
					{
						isInRange = true;
						renderedCompletedScreens.Append("-");
					}

					// end the range if this is the end of the list
					if (ii + 1 == sortedCompletedScreenIndexes.Count)
						renderedCompletedScreens.Append(value);
				}
				else if (isInRange && ii + 1 == sortedCompletedScreenIndexes.Count)
				{
					// a repeated final value still has to close the open range
					renderedCompletedScreens.Append(value);
				}

				previousValue = value;
			}

			return renderedCompletedScreens.ToString();
		}

		/// <summary>
		/// Tries to parse completed screens from the Guided Learning Service API format.
		/// </summary>
		/// <param name="completedScreens">The <c>CompletedScreens</c> property to parse. Can be null or empty.</param>
		/// <returns>An enumerable of completed screen indexes, or null if the input is not valid.</returns>
		/// <remarks>
		/// This method is considered volatile because the API may be updated to send a list of completed screen indexes rather than
		/// a string. However, if there ever were another format introduced, this utility method would internally support parsing two
		/// formats for backwards compatibility.
		/// </remarks>
		public static IEnumerable<int> TryParseCompletedScreens(string completedScreens)
		{
			try
			{
				return ParseCompletedScreens(completedScreens);
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// Parses completed screens from the Guided Learning Service API format.
		/// </summary>
		/// <param name="completedScreens">The <c>CompletedScreens</c> property to parse. Can be null or empty.</param>
		/// <returns>An enumerable of completed screen indexes.</returns>
		public static IEnumerable<int> ParseCompletedScreens(string completedScreens)
		{
			var screenIndexes = new HashSet<int>();

			// Null or empty input yields an empty collection, not null, so a progress record with
			// no completed screens round-trips to an empty set.
			if (!string.IsNullOrEmpty(completedScreens))
			{
				foreach (var sectionRangeOrSingle in completedScreens.Split(','))
				{
					// A leading minus sign also splits here, so a negative number such as "-3"
					// parses as an empty start and throws FormatException.
					var sectionRange = sectionRangeOrSingle.Split('-');
					if (sectionRange.Length > 2)
						throw new FormatException($@"Completed screens is in an invalid format: ""{completedScreens}""");

					int start, end;
					try
					{
						// Only FormatException is wrapped; OverflowException from int.Parse
						// escapes, and it is also not caught by TryParseCompletedScreens.
						start = int.Parse(sectionRange[0]);
						end = sectionRange.Length == 2 ? int.Parse(sectionRange[1]) : start;
					}
					catch (FormatException ex)
					{
						throw new FormatException($@"Completed screens is in an invalid format: ""{completedScreens}""", ex);
					}

					// A reversed range such as "7-3" reaches RangeTo with end below start, so its
					// result depends on RangeTo.
					if (start == end)
						screenIndexes.Add(start);
					else
						screenIndexes.UnionWith(start.RangeTo(end));
				}
			}

			// The HashSet merges overlapping entries such as "1-3,2-4" into 1, 2, 3, 4, and the
			// output is returned sorted.
			return screenIndexes.Order().ToReadOnlyCollection();
		}

		private static SyncItemDto Map(SyncItem syncItem, bool isUpload)
		{
			if (syncItem == null)
				throw new ArgumentNullException(nameof(syncItem));

			var result = new SyncItemDto
			{
				Id = syncItem.RenderedSyncId,
				IsDeleted = syncItem.IsDeleted,
				Version = syncItem.Version,
				Epoch = isUpload ? null : syncItem.Epoch,
				ModifiedDate = DateTimeOffsetUtility.ToIso8601(syncItem.ModifiedDate),
				Extra = syncItem.ExtraPropertiesJson,
			};

			if (syncItem is HeadingSyncItem heading)
			{
				result.Heading = new HeadingDto
				{
					Title = heading.Title,
				};
				// The template fields and external ID are written only when caching downloads;
				// upload validation reports an error if any of them is present.
				if (!isUpload)
				{
					result.Heading.TemplateToken = heading.TemplateToken;
					result.Heading.TemplateVersion = heading.TemplateVersion;
					// External IDs are stored as lowercase GUIDs without dashes, the same form
					// that download validation and the reverse mapping expect.
					result.Heading.ExternalId = heading.ExternalId?.ToLowerNoDashString();
				}
			}
			else if (syncItem is ScheduleSyncItem schedule)
			{
				result.Schedule = new ScheduleDto
				{
					SessionRecurrence = MapSessionRecurrence(schedule.SessionRecurrence),
					Sessions = schedule.Sessions.Select(MapSession).ToReadOnlyCollection(),
				};
			}
			else if (syncItem is ProgressSyncItem progress)
			{
				result.Progress = new ProgressDto
				{
					CurrentScreenIndex = progress.CurrentScreenIndex,
					CompletedScreens = RenderCompletedScreenIndexes(progress.CompletedScreenIndexes),
					ElapsedSeconds = progress.ElapsedSeconds,
				};
			}
			else if (!(syncItem is TombstoneSyncItem))
			{
				if (syncItem is InvalidSyncItem invalidSyncItem)
					throw new InvalidOperationException("Invalid syncItem. Errors: " + invalidSyncItem.ValidationErrors.Join(Environment.NewLine));
				throw new InvalidOperationException("syncItem must be a valid type of SyncItem.");
			}

			return result;
		}

		private static SyncItem Map(SyncItemDto syncItem)
		{
			if (syncItem == null)
				throw new ArgumentNullException(nameof(syncItem));

			var id = SyncId.Parse(syncItem.Id);
			var modifiedDate = DateTimeOffsetUtility.ParseIso8601(syncItem.ModifiedDate);

			// The content type is chosen from whichever DTO part is set, not from the kind encoded
			// in the ID; an item with no content part becomes a tombstone.
			if (syncItem.Heading is HeadingDto heading)
				return new HeadingSyncItem(id, syncItem.IsDeleted ?? false, syncItem.Version, syncItem.Epoch, modifiedDate, syncItem.Extra, heading.TemplateToken, heading.TemplateVersion, GuidUtility.TryFromLowerNoDashString(heading.ExternalId), heading.Title);
			else if (syncItem.Schedule is ScheduleDto schedule)
				return new ScheduleSyncItem(id, syncItem.IsDeleted ?? false, syncItem.Version, syncItem.Epoch, modifiedDate, syncItem.Extra, MapSessionRecurrence(schedule.SessionRecurrence), schedule.Sessions.Select(MapSession));
			else if (syncItem.Progress is ProgressDto progress)
				return new ProgressSyncItem(id, syncItem.IsDeleted ?? false, syncItem.Version, syncItem.Epoch, modifiedDate, syncItem.Extra, progress.CurrentScreenIndex, ParseCompletedScreens(progress.CompletedScreens), progress.ElapsedSeconds);
			else
				return new TombstoneSyncItem(id.Render(), syncItem.Version, syncItem.Epoch, modifiedDate);
		}

		private static SessionRecurrence MapSessionRecurrence(SessionRecurrenceDto sessionRecurrence)
		{
			if (sessionRecurrence == null)
				return null;
			if (sessionRecurrence.Kind == SessionRecurrenceKind.Daily)
				return new DailySessionRecurrence(sessionRecurrence.Daily.Skip);
			if (sessionRecurrence.Kind == SessionRecurrenceKind.Weekly)
				return new WeeklySessionRecurrence(sessionRecurrence.Weekly.Skip, sessionRecurrence.Weekly.Days?.Select(day => s_dayMapping[day]));
			throw new InvalidOperationException($@"SessionRecurrenceKind '{sessionRecurrence.Kind}' is not valid.");
		}

		private static SessionRecurrenceDto MapSessionRecurrence(SessionRecurrence sessionRecurrence)
		{
			if (sessionRecurrence == null)
				return null;
			if (sessionRecurrence is DailySessionRecurrence dailySessionRecurrence)
			{
				return new SessionRecurrenceDto
				{
					Kind = SessionRecurrenceKind.Daily,
					Daily = new SessionRecurrenceDailyDto
					{
						Skip = dailySessionRecurrence.Skip,
					},
				};
			}
			if (sessionRecurrence is WeeklySessionRecurrence weeklySessionRecurrence)
			{
				return new SessionRecurrenceDto
				{
					Kind = SessionRecurrenceKind.Weekly,
					Weekly = new SessionRecurrenceWeeklyDto
					{
						Skip = weeklySessionRecurrence.Skip,
						Days = weeklySessionRecurrence.Days?.Select(day => s_reverseDayMapping[day]).ToReadOnlyCollection(),
					},
				};
			}
			throw new InvalidOperationException($@"SessionRecurrence type '{sessionRecurrence.GetType().Name}' is not valid.");
		}

		private static Session MapSession(SessionDto session)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			if (!session.ScreenIndex.HasValue)
				throw new ArgumentException("ScreenIndex must not be null.", nameof(session));
			// Dates are date-only strings read with the invariant culture, so the result does not
			// depend on the user's locale.
			return new Session(session.ScreenIndex.Value, session.Date == null ? default(DateTime?) : DateTime.ParseExact(session.Date, c_dateOnlyFormat, CultureInfo.InvariantCulture));
		}

		private static SessionDto MapSession(Session session)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			return new SessionDto
			{
				ScreenIndex = session.ScreenIndex,
				Date = session.Date?.ToString(c_dateOnlyFormat, CultureInfo.InvariantCulture),
			};
		}

		/// <summary>
		/// This is a lazy iterator: the null check runs only when enumeration begins, not when the
		/// method is called.
		/// </summary>
		private static IEnumerable<string> GetValidationErrors(SyncItemDto syncItem, bool isUpload)
		{
			if (syncItem == null)
				throw new ArgumentNullException(nameof(syncItem));

			var parsedId = SyncId.TryParse(syncItem.Id);
			if (parsedId == null)
			{
				yield return "Sync ID must be in a valid format.";
			}
			else if (syncItem.IsDeleted != true)
			{
				if (parsedId.Kind == SyncItemKind.Heading && syncItem.Heading == null)
					yield return "Sync item content must not be empty for a non-deleted heading.";
				if (parsedId.Kind == SyncItemKind.Schedule && syncItem.Schedule == null)
					yield return "Sync item content must not be empty for a non-deleted schedule.";
				if (parsedId.Kind == SyncItemKind.Progress && syncItem.Progress == null)
					yield return "Sync item content must not be empty for a non-deleted progress.";
			}

			if (syncItem.Heading != null && !syncItem.Version.HasValue)
				yield return "Version must not be null for headings.";
			// Lifted comparison: a null Version is not negative, so it passes unless the item is a
			// heading.
			if (syncItem.Version < 0)
				yield return "Version must not be negative.";

			int nonNullComponents = new object[]{ syncItem.Heading, syncItem.Schedule, syncItem.Progress }.Count(x => x != null);
			if (isUpload)
			{
				// An upload must carry exactly one content part, so an upload can never be a
				// tombstone made of fields alone. A download may carry none, which makes it a
				// tombstone.
				if (nonNullComponents != 1)
					yield return "Only one of heading, schedule, and progress must be set on a sync up.";
				if (syncItem.Epoch.HasValue)
					yield return "Epoch must not be set on a sync up.";
			}
			else
			{
				if (nonNullComponents > 1)
					yield return "At most one of heading, schedule, and progress must be set on a sync down.";
				if (syncItem.Epoch < 0)
					yield return "Epoch must not be negative.";
			}

			// isDeleted must be true for tombstones
			if (nonNullComponents == 0 && syncItem.IsDeleted != true)
				yield return "isDeleted must be true on a tombstone.";

			foreach (var error in GetValidationErrors(syncItem.Heading, isUpload))
				yield return "Heading." + error;

			foreach (var error in GetValidationErrors(syncItem.Schedule))
				yield return "Schedule." + error;

			foreach (var error in GetValidationErrors(syncItem.Progress))
				yield return "Progress." + error;
		}

		private static IEnumerable<string> GetValidationErrors(HeadingDto heading, bool isUpload)
		{
			if (heading == null)
				yield break;

			if (string.IsNullOrWhiteSpace(heading.Title))
				yield return "Title must be set.";
			else if (heading.Title.Length > HeadingSyncItem.MaxTitleLength)
				yield return "Title must not be longer than {0} characters.".FormatInvariant(HeadingSyncItem.MaxTitleLength);

			if (isUpload)
			{
				if (heading.TemplateToken != null)
					yield return "TemplateToken must not be set during a sync up.";
				if (heading.TemplateVersion != null)
					yield return "TemplateVersion must not be set during a sync up.";
				if (heading.ExternalId != null)
					yield return "ExternalId must not be set during a sync up.";
			}
			else
			{
				// TryFromLowerNoDashString is expected to return null for a null input, so on
				// download a heading must carry an external ID.
				if (GuidUtility.TryFromLowerNoDashString(heading.ExternalId) == null)
					yield return "ExternalId must be a valid lower, no-dash GUID.";
			}
		}

		private static IEnumerable<string> GetValidationErrors(ScheduleDto schedule)
		{
			if (schedule == null)
				yield break;

			if (schedule.SessionRecurrence is SessionRecurrenceDto sessionRecurrence)
			{
				if (sessionRecurrence.Kind == SessionRecurrenceKind.Daily)
				{
					if (sessionRecurrence.Daily == null)
						yield return "SessionRecurrence.Daily must be set when kind is 'daily'.";
					else if (sessionRecurrence.Daily.Skip < 0)
						yield return "SessionRecurrence.Daily.Skip must be greater than zero.";
				}
				else if (sessionRecurrence.Kind == SessionRecurrenceKind.Weekly)
				{
					if (sessionRecurrence.Weekly == null)
						yield return "SessionRecurrence.Weekly must be set when kind is 'weekly'";
					else
					{
						if (sessionRecurrence.Weekly.Skip < 0)
							yield return "SessionRecurrence.Skip must be greater than zero.";
						// These checks are chained so that Count and the lookup run only on a
						// non-empty list; duplicate days are not rejected.
						if (sessionRecurrence.Weekly.Days.IsNullOrEmpty())
							yield return "SessionRecurrence.Weekly.Days must not be missing or empty.";
						else if (sessionRecurrence.Weekly.Days.Count > 7)
							yield return "SessionRecurrence.Weekly.Days must not have more than 7 items.";
						else if (sessionRecurrence.Weekly.Days.Any(x => !s_dayMapping.ContainsKey(x)))
							yield return "SessionRecurrence.Weekly.Days contains invalid days of the week.";
					}
				}
			}
			if (schedule.Sessions.IsNullOrEmpty())
			{
				yield return "Sessions must not be missing or empty.";
			}
			else
			{
				foreach (var session in schedule.Sessions.Select((s, i) => new { session = s, index = i }))
				{
					if (session.session == null)
						yield return $"Sessions[{session.index}] must not be null.";
					else
					{
						if (session.session.ScreenIndex == null || session.session.ScreenIndex < 0)
						{
							yield return $"Sessions[{session.index}].ScreenIndex must not be null and greater than 0.";
							// This skips the date check for the session, so a session reports at
							// most one index error.
							continue;
						}
						if (session.session.Date != null && !DateTime.TryParseExact(session.session.Date, c_dateOnlyFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var _))
						{
							yield return $"Sessions[{session.index}].Date must be a date-only string in the form '{c_dateOnlyFormat}'";
						}
					}
				}
			}
		}

		private static IEnumerable<string> GetValidationErrors(ProgressDto progress)
		{
			if (progress == null)
				yield break;
			if (progress.CurrentScreenIndex < 0)
				yield return "CurrentScreenIndex must be greater than or equal to zero.";
			if (progress.ElapsedSeconds < 0)
				yield return "ElapsedSeconds must be greater than or equal to zero.";
			// This parses the string fully, so malformed screen lists are reported here before Map
			// calls ParseCompletedScreens, which throws on them.
			if (progress.CompletedScreens != null && TryParseCompletedScreens(progress.CompletedScreens) == null)
				yield return "CompletedScreens must be in a valid format";
		}

		private static readonly ReadOnlyDictionary<SessionRecurrenceDay, DayOfWeek> s_dayMapping = new Dictionary<SessionRecurrenceDay, DayOfWeek>
		{
			[SessionRecurrenceDay.Sunday] = DayOfWeek.Sunday,
			[SessionRecurrenceDay.Monday] = DayOfWeek.Monday,
			[SessionRecurrenceDay.Tuesday] = DayOfWeek.Tuesday,
			[SessionRecurrenceDay.Wednesday] = DayOfWeek.Wednesday,
			[SessionRecurrenceDay.Thursday] = DayOfWeek.Thursday,
			[SessionRecurrenceDay.Friday] = DayOfWeek.Friday,
			[SessionRecurrenceDay.Saturday] = DayOfWeek.Saturday,
		}.AsReadOnly();

		/// <summary>
		/// Built from the forward table, so both directions always hold the same seven pairs.
		/// </summary>
		private static readonly ReadOnlyDictionary<DayOfWeek, SessionRecurrenceDay> s_reverseDayMapping = s_dayMapping.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
		/// <summary>
		/// The hyphens are quoted so that they are emitted literally whatever the culture's date
		/// separator.
		/// </summary>
		private const string c_dateOnlyFormat = "yyyy'-'MM'-'dd";
	}
}

/*
 * Converts guided-learning domain objects from the Libronix namespaces into the DTO types of
 * Torbevex.LearningApi.v1. Each object type has two overloads: one builds a DTO by calling Map on
 * every property, and one turns a sequence into a List by projecting through the single-item
 * overload. C# overload resolution on each property's static type picks the matching converter, so
 * nested objects, lists, enums, primitives, dates, URIs, language names and data type references
 * all pass through this one class. Objects and sequences that are null come back as null, and enum
 * values without a case throw NotImplementedException. The class holds no fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torbevex.LearningApi.v1;

namespace Shared.Api.Resources.GuidedLearning
{
	/// <summary>
	/// Calls between overloads are resolved at compile time. If a domain property's type changes,
	/// the matching Map overload must exist here, or the DTO property must accept what the new
	/// overload returns.
	/// </summary>
	public class LearningApiMapper
	{
		/// <summary>
		/// Each property goes through the overload that fits its own type. This mapper is also
		/// reached through the Progress property in the plan-data mapper.
		/// </summary>
		public GuidedLearningPlanProgressDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanProgress item)
		{
			if (item == null)
				return null;
			return new GuidedLearningPlanProgressDto
			{
				CompletedScreens = Map(item.CompletedScreens),
				CurrentScreenIndex = Map(item.CurrentScreenIndex),
				ElapsedSeconds = Map(item.ElapsedSeconds),
			};
		}

		/// <summary>
		/// Select(Map) binds the method group to the single-item overload for this element type.
		/// ToList runs the projection at once, so the result is a detached list and not a deferred
		/// query over the source. A null element becomes a null entry in the output rather than
		/// being dropped.
		/// </summary>
		public List<GuidedLearningPlanProgressDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanProgress> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// Builds the plan DTO from the plan's nested parts. TemplateData, ScheduleSettings and
		/// Progress go through their object mappers. Entries and SessionDates go through the
		/// sequence overload that fits their element type. If a nested value is null, only that DTO
		/// property is null, and the rest of the plan is still mapped.
		/// </summary>
		public GuidedLearningPlanDataDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanData item)
		{
			if (item == null)
				return null;
			return new GuidedLearningPlanDataDto
			{
				Id = Map(item.Id),
				Title = Map(item.Title),
				TemplateData = Map(item.TemplateData),
				Entries = Map(item.Entries),
				SessionDates = Map(item.SessionDates),
				ScheduleSettings = Map(item.ScheduleSettings),
				Progress = Map(item.Progress),
			};
		}

		public List<GuidedLearningPlanDataDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanData> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// Kind is converted through the enum switch further down, so an unlisted schedule kind
		/// makes the whole settings mapping throw.
		/// </summary>
		public GuidedLearningPlanScheduleSettingsDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettings item)
		{
			if (item == null)
				return null;
			return new GuidedLearningPlanScheduleSettingsDto
			{
				Kind = Map(item.Kind),
				Skip = Map(item.Skip),
			};
		}

		public List<GuidedLearningPlanScheduleSettingsDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettings> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// An entry's Kind, ScreenCategory and ScreenData are converted by their own overloads.
		/// SessionIndex and ScreenIndex keep the numbering they have in the domain object, with
		/// nothing renumbered here.
		/// </summary>
		public GuidedLearningPlanEntryDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntry item)
		{
			if (item == null)
				return null;
			return new GuidedLearningPlanEntryDto
			{
				Kind = Map(item.Kind),
				Title = Map(item.Title),
				Depth = Map(item.Depth),
				ScreenCategory = Map(item.ScreenCategory),
				SessionIndex = Map(item.SessionIndex),
				ScreenIndex = Map(item.ScreenIndex),
				ScreenData = Map(item.ScreenData),
			};
		}

		public List<GuidedLearningPlanEntryDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntry> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// Each URI-like property is converted through the overload that fits its type. For a Uri
		/// property, that overload gives null for null and the Uri's string form otherwise.
		/// </summary>
		public GuidedLearningPlanScreenDataDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenData item)
		{
			if (item == null)
				return null;
			return new GuidedLearningPlanScreenDataDto
			{
				Category = Map(item.Category),
				Kind = Map(item.Kind),
				ResourceId = Map(item.ResourceId),
				SavedTextRange = Map(item.SavedTextRange),
				VideoPageUri = Map(item.VideoPageUri),
				VideoUri = Map(item.VideoUri),
				CommandUri = Map(item.CommandUri),
				WebUri = Map(item.WebUri),
				IsLoadable = Map(item.IsLoadable),
			};
		}

		public List<GuidedLearningPlanScreenDataDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenData> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// Flattens a catalog entry for a plan or template into a single DTO. ThumbnailImage goes
		/// through the thumbnail mapper, while References and Authors go through the sequence
		/// overloads that match their element types.
		/// </summary>
		public GuidedLearningOverviewPlanInfoDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfo item)
		{
			if (item == null)
				return null;
			return new GuidedLearningOverviewPlanInfoDto
			{
				Kind = Map(item.Kind),
				PlanId = Map(item.PlanId),
				TemplateToken = Map(item.TemplateToken),
				LastModified = Map(item.LastModified),
				IsRecommended = Map(item.IsRecommended),
				IsMissingSomeRequirements = Map(item.IsMissingSomeRequirements),
				IsMissingAllRequirements = Map(item.IsMissingAllRequirements),
				ThumbnailImage = Map(item.ThumbnailImage),
				ThumbnailImageUrl = Map(item.ThumbnailImageUrl),
				Language = Map(item.Language),
				Title = Map(item.Title),
				SortTitle = Map(item.SortTitle),
				References = Map(item.References),
				Authors = Map(item.Authors),
				DefaultSessionsCount = Map(item.DefaultSessionsCount),
				AverageSessionMinutes = Map(item.AverageSessionMinutes),
			};
		}

		public List<GuidedLearningOverviewPlanInfoDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfo> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		public GuidedLearningThumbnailImageDataDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningThumbnailImageData item)
		{
			if (item == null)
				return null;
			return new GuidedLearningThumbnailImageDataDto
			{
				Location = Map(item.Location),
				IsBanner = Map(item.IsBanner),
			};
		}

		public List<GuidedLearningThumbnailImageDataDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningThumbnailImageData> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// The template carries several nested collections: Requirements, SuggestedResources,
		/// Entries and PossibleSessionDivisions. Each one is mapped element by element, so any
		/// failure in an element mapper, such as an unmapped enum, stops the whole template.
		/// </summary>
		public GuidedLearningTemplateDataDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateData item)
		{
			if (item == null)
				return null;
			return new GuidedLearningTemplateDataDto
			{
				Token = Map(item.Token),
				Version = Map(item.Version),
				ResourceId = Map(item.ResourceId),
				ThumbnailImage = Map(item.ThumbnailImage),
				ThumbnailImageUrl = Map(item.ThumbnailImageUrl),
				Language = Map(item.Language),
				Title = Map(item.Title),
				Authors = Map(item.Authors),
				DefaultSessionsCount = Map(item.DefaultSessionsCount),
				AverageSessionMinutes = Map(item.AverageSessionMinutes),
				DefaultScheduleSettings = Map(item.DefaultScheduleSettings),
				Requirements = Map(item.Requirements),
				SuggestedResources = Map(item.SuggestedResources),
				Entries = Map(item.Entries),
				PossibleSessionDivisions = Map(item.PossibleSessionDivisions),
			};
		}

		public List<GuidedLearningTemplateDataDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateData> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		public GuidedLearningTemplateRequirementDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateRequirement item)
		{
			if (item == null)
				return null;
			return new GuidedLearningTemplateRequirementDto
			{
				IsLocked = Map(item.IsLocked),
				Title = Map(item.Title),
				CommandUri = Map(item.CommandUri),
				Language = Map(item.Language),
				ResourceId = Map(item.ResourceId),
			};
		}

		public List<GuidedLearningTemplateRequirementDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateRequirement> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// SessionStartScreenIndexes passes through the sequence overload that fits its element
		/// type, which copies the values into a new list.
		/// </summary>
		public GuidedLearningTemplateSessionDivisionDataDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateSessionDivisionData item)
		{
			if (item == null)
				return null;
			return new GuidedLearningTemplateSessionDivisionDataDto
			{
				SessionStartScreenIndexes = Map(item.SessionStartScreenIndexes),
			};
		}

		public List<GuidedLearningTemplateSessionDivisionDataDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateSessionDivisionData> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		public GuidedLearningTemplateEntryDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateEntry item)
		{
			if (item == null)
				return null;
			return new GuidedLearningTemplateEntryDto
			{
				Kind = Map(item.Kind),
				Depth = Map(item.Depth),
				Title = Map(item.Title),
				ScreenCategory = Map(item.ScreenCategory),
			};
		}

		public List<GuidedLearningTemplateEntryDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningTemplateEntry> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		public GuidedLearningSuggestedResourceDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningSuggestedResource item)
		{
			if (item == null)
				return null;
			return new GuidedLearningSuggestedResourceDto
			{
				ResourceId = Map(item.ResourceId),
				Count = Map(item.Count),
				Title = Map(item.Title),
				IsLocked = Map(item.IsLocked),
			};
		}

		public List<GuidedLearningSuggestedResourceDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningSuggestedResource> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// Screens is a nested list of screen infos. It is mapped through the screen-info list
		/// overload below.
		/// </summary>
		public GuidedLearningPlanSessionInfoDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanSessionInfo item)
		{
			if (item == null)
				return null;
			return new GuidedLearningPlanSessionInfoDto
			{
				Screens = Map(item.Screens),
				SessionDate = Map(item.SessionDate),
			};
		}

		public List<GuidedLearningPlanSessionInfoDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanSessionInfo> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		public GuidedLearningPlanScreenInfoDto Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenInfo item)
		{
			if (item == null)
				return null;
			return new GuidedLearningPlanScreenInfoDto
			{
				Title = Map(item.Title),
				Index = Map(item.Index),
			};
		}

		public List<GuidedLearningPlanScreenInfoDto> Map(IEnumerable<global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenInfo> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// Values are matched by member name, not by numeric value, so the two enums need not share
		/// underlying numbers. Any value without a case throws, including an integer cast to the
		/// enum type. For example, an undefined value 7 gives the message "No mapping for
		/// GuidedLearningPlanScheduleSettingsKind.7", because ToString on an undefined enum value
		/// prints its number.
		/// </summary>
		public GuidedLearningPlanScheduleSettingsKind Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettingsKind item)
		{
			switch (item)
			{
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettingsKind.None:
					return GuidedLearningPlanScheduleSettingsKind.None;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettingsKind.OwnPace:
					return GuidedLearningPlanScheduleSettingsKind.OwnPace;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettingsKind.Daily:
					return GuidedLearningPlanScheduleSettingsKind.Daily;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettingsKind.Weekly:
					return GuidedLearningPlanScheduleSettingsKind.Weekly;
				default:
					throw new NotImplementedException("No mapping for " + nameof(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScheduleSettingsKind) + "." + item);
			}
		}

		/// <summary>
		/// The same name-by-name switch as above, for plan entry kinds. A new domain member needs
		/// its own case here, or mapping any entry that uses it will throw.
		/// </summary>
		public GuidedLearningPlanEntryKind Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind item)
		{
			switch (item)
			{
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind.None:
					return GuidedLearningPlanEntryKind.None;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind.Start:
					return GuidedLearningPlanEntryKind.Start;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind.Heading:
					return GuidedLearningPlanEntryKind.Heading;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind.Screen:
					return GuidedLearningPlanEntryKind.Screen;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind.SessionEnd:
					return GuidedLearningPlanEntryKind.SessionEnd;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind.End:
					return GuidedLearningPlanEntryKind.End;
				default:
					throw new NotImplementedException("No mapping for " + nameof(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanEntryKind) + "." + item);
			}
		}

		/// <summary>
		/// Unknown is a named member and maps to the DTO's Unknown. Only values outside the listed
		/// cases reach the default branch and throw.
		/// </summary>
		public GuidedLearningPlanScreenKind Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind item)
		{
			switch (item)
			{
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind.None:
					return GuidedLearningPlanScreenKind.None;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind.Command:
					return GuidedLearningPlanScreenKind.Command;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind.Reference:
					return GuidedLearningPlanScreenKind.Reference;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind.TextRange:
					return GuidedLearningPlanScreenKind.TextRange;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind.Unknown:
					return GuidedLearningPlanScreenKind.Unknown;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind.Video:
					return GuidedLearningPlanScreenKind.Video;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind.Web:
					return GuidedLearningPlanScreenKind.Web;
				default:
					throw new NotImplementedException("No mapping for " + nameof(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningPlanScreenKind) + "." + item);
			}
		}

		/// <summary>
		/// Used for the Kind of overview plan info. The same rule applies: any kind that is not
		/// listed throws rather than falling back to None.
		/// </summary>
		public GuidedLearningOverviewPlanInfoKind Map(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfoKind item)
		{
			switch (item)
			{
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfoKind.None:
					return GuidedLearningOverviewPlanInfoKind.None;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfoKind.CompletedPlan:
					return GuidedLearningOverviewPlanInfoKind.CompletedPlan;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfoKind.StartedPlan:
					return GuidedLearningOverviewPlanInfoKind.StartedPlan;
				case global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfoKind.Template:
					return GuidedLearningOverviewPlanInfoKind.Template;
				default:
					throw new NotImplementedException("No mapping for " + nameof(global::Libronix.DigitalLibrary.GuidedLearning.GuidedLearningOverviewPlanInfoKind) + "." + item);
			}
		}

		/// <summary>
		/// Returns the same string reference, and null stays null. It exists so the object mappers
		/// can call Map on every property the same way.
		/// </summary>
		public string Map(string item)
		{
			return item;
		}

		/// <summary>
		/// Copies the sequence into a new List without changing any element, so null strings inside
		/// it are kept.
		/// </summary>
		public List<string> Map(IEnumerable<string> items)
		{
			if (items == null)
				return null;
			return items.ToList();
		}

		/// <summary>
		/// Identity conversion that lets int properties go through Map like every other property.
		/// </summary>
		public int Map(int item)
		{
			return item;
		}

		public List<int> Map(IEnumerable<int> items)
		{
			if (items == null)
				return null;
			return items.ToList();
		}

		/// <summary>
		/// A nullable int becomes a plain int, with -1 standing for a missing value. For example,
		/// null gives -1 and 3 gives 3. A real value of -1 and a missing value therefore look the
		/// same in the DTO.
		/// </summary>
		public int Map(int? item)
		{
			return item ?? -1;
		}

		/// <summary>
		/// Unlike the single-value overload, this keeps nulls in the list. ToList copies the
		/// elements directly and does not send them through Map(int?), so no -1 is substituted.
		/// </summary>
		public List<int?> Map(IEnumerable<int?> items)
		{
			if (items == null)
				return null;
			return items.ToList();
		}

		/// <summary>
		/// Identity conversion for bool properties, matching the int overload.
		/// </summary>
		public bool Map(bool item)
		{
			return item;
		}

		public List<bool> Map(IEnumerable<bool> items)
		{
			if (items == null)
				return null;
			return items.ToList();
		}

		/// <summary>
		/// Null gives null. Otherwise the value is converted to UTC and then formatted.
		/// ToUniversalTime treats a value of kind Local or Unspecified as local time and shifts it
		/// by the machine's offset, while a Utc value is left unchanged. The parameterless ToString
		/// uses the current thread culture's format, so the text depends on that culture.
		/// </summary>
		public string Map(DateTime? item)
		{
			if (item == null)
				return null;
			return ((DateTime) item).ToUniversalTime().ToString();
		}

		/// <summary>
		/// Same conversion as the nullable overload, for a value that is always present.
		/// Select(Map) over DateTime elements binds here.
		/// </summary>
		public string Map(DateTime item)
		{
			return item.ToUniversalTime().ToString();
		}

		public List<string> Map(IEnumerable<DateTime> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// ToUniversalTime sets the offset to zero. The parameterless ToString formats with the
		/// current culture and includes the "+00:00" offset.
		/// </summary>
		public string Map(DateTimeOffset item)
		{
			return item.ToUniversalTime().ToString();
		}

		public List<string> Map(IEnumerable<DateTimeOffset> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}

		/// <summary>
		/// The null-conditional operator turns a null Uri into a null string instead of throwing.
		/// </summary>
		public string Map(Uri item)
		{
			return item?.ToString();
		}

		/// <summary>
		/// LanguageName? is a nullable struct, so the cast unwraps it before ToString. The null
		/// check runs first because the cast would throw on an empty nullable.
		/// </summary>
		public string Map(global::Libronix.Utility.LanguageName? item)
		{
			if (item == null)
				return null;
			return ((global::Libronix.Utility.LanguageName) item).ToString();
		}

		/// <summary>
		/// Serializes the reference with SaveToString. A null reference gives null without calling
		/// it.
		/// </summary>
		public string Map(global::Libronix.DataTypes.DataTypeReference item)
		{
			return item?.SaveToString();
		}

		/// <summary>
		/// Each reference is serialized through the overload above, so null elements become null
		/// strings in the list.
		/// </summary>
		public List<string> Map(IEnumerable<global::Libronix.DataTypes.DataTypeReference> items)
		{
			if (items == null)
				return null;
			return items.Select(Map).ToList();
		}
	}
}

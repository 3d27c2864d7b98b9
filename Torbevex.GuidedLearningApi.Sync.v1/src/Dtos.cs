using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.Sync.v1
{
	/// <summary>
	/// DTO for ConflictingItemDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ConflictingItemDto : ServiceDto<ConflictingItemDto>
	{
		/// <summary>
		/// The ID of the item.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The original version of the item.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("orig")]
		public SyncItemDto OriginalItem { get; set; }

		/// <summary>
		/// The conflicting version of the item.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("con")]
		public SyncItemDto ConflictingItem { get; set; }

		/// <summary>
		/// The version submitted by the client.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("sub")]
		public SyncItemDto SubmittedItem { get; set; }

		/// <summary>
		/// The recommended version.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("rec")]
		public SyncItemDto RecommendedItem { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(ConflictingItemDto other)
		{
			return other != null
				&& Id == other.Id
				&& ServiceDataUtility.AreEquivalentDtos(OriginalItem, other.OriginalItem)
				&& ServiceDataUtility.AreEquivalentDtos(ConflictingItem, other.ConflictingItem)
				&& ServiceDataUtility.AreEquivalentDtos(SubmittedItem, other.SubmittedItem)
				&& ServiceDataUtility.AreEquivalentDtos(RecommendedItem, other.RecommendedItem);
		}
	}

	internal static class Constants
	{
		public static readonly int MaxHeadingTitleLength = 500;
	}

	/// <summary>
	/// DTO for CreateDocumentRequestDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class CreateDocumentRequestDto : ServiceDto<CreateDocumentRequestDto>
	{
		/// <summary>
		/// The server identifier.
		/// </summary>
		public string ServerId { get; set; }

		/// <summary>
		/// The client identifier.
		/// </summary>
		public string ClientId { get; set; }

		/// <summary>
		/// The token that identifies the template in the content.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// The version of the template in the content ('latest' or a subsequent publish date).
		/// </summary>
		public string TemplateVersion { get; set; }

		/// <summary>
		/// An external identifier to avoid document conflicts when creating the content.
		/// </summary>
		public string ExternalId { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(CreateDocumentRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& TemplateToken == other.TemplateToken
				&& TemplateVersion == other.TemplateVersion
				&& ExternalId == other.ExternalId;
		}
	}

	/// <summary>
	/// DTO for CreateDocumentResponseDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class CreateDocumentResponseDto : ServiceDto<CreateDocumentResponseDto>
	{
		/// <summary>
		/// The created document.
		/// </summary>
		public DocumentInfoDto Created { get; set; }

		/// <summary>
		/// The existing document, if any.
		/// </summary>
		public DocumentInfoDto Existing { get; set; }

		/// <summary>
		/// The URL of the created document.
		/// </summary>
		public string Location { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(CreateDocumentResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(Created, other.Created)
				&& ServiceDataUtility.AreEquivalentDtos(Existing, other.Existing)
				&& Location == other.Location;
		}
	}

	/// <summary>
	/// DTO for DocumentInfoDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class DocumentInfoDto : ServiceDto<DocumentInfoDto>
	{
		/// <summary>
		/// The ID of the document in the content.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The current version of the document in the content.
		/// </summary>
		public long? Version { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(DocumentInfoDto other)
		{
			return other != null
				&& Id == other.Id
				&& Version == other.Version;
		}
	}

	/// <summary>
	/// DTO for ErrorItemDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ErrorItemDto : ServiceDto<ErrorItemDto>
	{
		/// <summary>
		/// The ID of the item.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// A message about the error.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("msg")]
		public string Message { get; set; }

		/// <summary>
		/// The error code.
		/// </summary>
		public string Code { get; set; }

		/// <summary>
		/// Details about the error.
		/// </summary>
		public string Details { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(ErrorItemDto other)
		{
			return other != null
				&& Id == other.Id
				&& Message == other.Message
				&& Code == other.Code
				&& Details == other.Details;
		}
	}

	/// <summary>
	/// DTO for GetServerIdRequestDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetServerIdRequestDto : ServiceDto<GetServerIdRequestDto>
	{
		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(GetServerIdRequestDto other)
		{
			return other != null;
		}
	}

	/// <summary>
	/// DTO for GetServerIdResponseDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetServerIdResponseDto : ServiceDto<GetServerIdResponseDto>
	{
		/// <summary>
		/// The server identifier.
		/// </summary>
		public string ServerId { get; set; }

		/// <summary>
		/// Previous server identifiers.
		/// </summary>
		public IReadOnlyList<PreviousServerIdDto> PreviousServerIds { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(GetServerIdResponseDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ServiceDataUtility.AreEquivalentFieldValues(PreviousServerIds, other.PreviousServerIds);
		}
	}

	/// <summary>
	/// DTO for GetSyncItemRequestDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetSyncItemRequestDto : ServiceDto<GetSyncItemRequestDto>
	{
		/// <summary>
		/// The content document ID.
		/// </summary>
		public string DocId { get; set; }

		/// <summary>
		/// The content document kind.
		/// </summary>
		public string Kind { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(GetSyncItemRequestDto other)
		{
			return other != null
				&& DocId == other.DocId
				&& Kind == other.Kind;
		}
	}

	/// <summary>
	/// DTO for GetSyncItemResponseDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetSyncItemResponseDto : ServiceDto<GetSyncItemResponseDto>
	{
		/// <summary>
		/// The requested sync item.
		/// </summary>
		public SyncItemDto Item { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(GetSyncItemResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(Item, other.Item);
		}
	}

	/// <summary>
	/// DTO for HeadingDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class HeadingDto : ServiceDto<HeadingDto>
	{
		/// <summary>
		/// The token that identifies the template in the content.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// The version of the template in the content ('latest' or a subsequent publish date).
		/// </summary>
		public string TemplateVersion { get; set; }

		/// <summary>
		/// An external identifier to avoid document conflicts when creating the content.
		/// </summary>
		public string ExternalId { get; set; }

		/// <summary>
		/// The title of the heading (present only if the template does not have a title element).
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(HeadingDto other)
		{
			return other != null
				&& TemplateToken == other.TemplateToken
				&& TemplateVersion == other.TemplateVersion
				&& ExternalId == other.ExternalId
				&& Title == other.Title;
		}
	}

	/// <summary>
	/// DTO for PreviousServerIdDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class PreviousServerIdDto : ServiceDto<PreviousServerIdDto>
	{
		/// <summary>
		/// The server identifier.
		/// </summary>
		public string ServerId { get; set; }

		/// <summary>
		/// The final epoch used by this server.
		/// </summary>
		public int? Epoch { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(PreviousServerIdDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& Epoch == other.Epoch;
		}
	}

	/// <summary>
	/// DTO for ProgressDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ProgressDto : ServiceDto<ProgressDto>
	{
		/// <summary>
		/// The current screen index (or the screen to resume at).
		/// </summary>
		public int? CurrentScreenIndex { get; set; }

		/// <summary>
		/// The screen indexes of completed screens.
		/// </summary>
		public string CompletedScreens { get; set; }

		/// <summary>
		/// How many seconds the device has actually been on the current resume screen.
		/// </summary>
		public int? ElapsedSeconds { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(ProgressDto other)
		{
			return other != null
				&& CurrentScreenIndex == other.CurrentScreenIndex
				&& CompletedScreens == other.CompletedScreens
				&& ElapsedSeconds == other.ElapsedSeconds;
		}
	}

	/// <summary>
	/// DTO for ScheduleDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ScheduleDto : ServiceDto<ScheduleDto>
	{
		/// <summary>
		/// Recurring schedule for determining scheduled sessions.
		/// </summary>
		public SessionRecurrenceDto SessionRecurrence { get; set; }

		/// <summary>
		/// All of the scheduled sessions.
		/// </summary>
		public IReadOnlyList<SessionDto> Sessions { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(ScheduleDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(SessionRecurrence, other.SessionRecurrence)
				&& ServiceDataUtility.AreEquivalentFieldValues(Sessions, other.Sessions);
		}
	}

	/// <summary>
	/// DTO for SessionDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SessionDto : ServiceDto<SessionDto>
	{
		/// <summary>
		/// Index of the screen that this session is about ("A" is 1, "B" is 2, etc.).
		/// </summary>
		public int? ScreenIndex { get; set; }

		/// <summary>
		/// Date of the scheduled session ("yyyy-mm-dd").
		/// </summary>
		public string Date { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SessionDto other)
		{
			return other != null
				&& ScreenIndex == other.ScreenIndex
				&& Date == other.Date;
		}
	}

	/// <summary>
	/// DTO for SessionRecurrenceDailyDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SessionRecurrenceDailyDto : ServiceDto<SessionRecurrenceDailyDto>
	{
		/// <summary>
		/// How many days to skip between each day (a multiple of seven takes the recurrence instance's day of the week into account).
		/// </summary>
		public int? Skip { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SessionRecurrenceDailyDto other)
		{
			return other != null
				&& Skip == other.Skip;
		}
	}

	/// <summary>
	/// Enumeration type for session recurrence day.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(SessionRecurrenceDayJsonConverter))]
	public struct SessionRecurrenceDay : IEquatable<SessionRecurrenceDay>
	{
		/// <summary>
		/// Create enum value from a string type.
		/// </summary>
		public SessionRecurrenceDay(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Get the enum value as a string value.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public bool Equals(SessionRecurrenceDay other) =>
			StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true if the other object is equal to this instance.
		/// </summary>
		public override bool Equals(object obj) => obj is SessionRecurrenceDay other && Equals(other);

		/// <summary>
		/// Returns the hashcode for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Compares two enum values.
		/// </summary>
		public static bool operator ==(SessionRecurrenceDay left, SessionRecurrenceDay right) => left.Equals(right);

		/// <summary>
		/// Compares two enum values.
		/// </summary>
		public static bool operator !=(SessionRecurrenceDay left, SessionRecurrenceDay right) => !left.Equals(right);

		/// <summary>
		/// Returns true if the enum value is defined.
		/// </summary>
		public bool IsDefined() =>
			Equals(Sunday) ||
			Equals(Monday) ||
			Equals(Tuesday) ||
			Equals(Wednesday) ||
			Equals(Thursday) ||
			Equals(Friday) ||
			Equals(Saturday);

		/// <summary>
		/// Sunday
		/// </summary>
		public static readonly SessionRecurrenceDay Sunday = new SessionRecurrenceDay("sunday");

		/// <summary>
		/// Monday
		/// </summary>
		public static readonly SessionRecurrenceDay Monday = new SessionRecurrenceDay("monday");

		/// <summary>
		/// Tuesday
		/// </summary>
		public static readonly SessionRecurrenceDay Tuesday = new SessionRecurrenceDay("tuesday");

		/// <summary>
		/// Wednesday
		/// </summary>
		public static readonly SessionRecurrenceDay Wednesday = new SessionRecurrenceDay("wednesday");

		/// <summary>
		/// Thursday
		/// </summary>
		public static readonly SessionRecurrenceDay Thursday = new SessionRecurrenceDay("thursday");

		/// <summary>
		/// Friday
		/// </summary>
		public static readonly SessionRecurrenceDay Friday = new SessionRecurrenceDay("friday");

		/// <summary>
		/// Saturday
		/// </summary>
		public static readonly SessionRecurrenceDay Saturday = new SessionRecurrenceDay("saturday");

		/// <summary>
		/// JSON converter for SessionRecurrenceDay.
		/// </summary>
		public sealed class SessionRecurrenceDayJsonConverter : ServiceEnumJsonConverter<SessionRecurrenceDay>
		{
			/// <summary>
			/// Creates the enum value from a string value.
			/// </summary>
			protected override SessionRecurrenceDay CreateCore(string value) => new SessionRecurrenceDay(value);
		}

		private readonly string m_value;
	}

	/// <summary>
	/// DTO for SessionRecurrenceDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SessionRecurrenceDto : ServiceDto<SessionRecurrenceDto>
	{
		/// <summary>
		/// Which type of session recurrence.
		/// </summary>
		public SessionRecurrenceKind? Kind { get; set; }

		/// <summary>
		/// Recurrence for daily sessions (used if kind is 'daily').
		/// </summary>
		public SessionRecurrenceDailyDto Daily { get; set; }

		/// <summary>
		/// Recurrence for weekly sessions (used if kind is 'weekly').
		/// </summary>
		public SessionRecurrenceWeeklyDto Weekly { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SessionRecurrenceDto other)
		{
			return other != null
				&& Kind == other.Kind
				&& ServiceDataUtility.AreEquivalentDtos(Daily, other.Daily)
				&& ServiceDataUtility.AreEquivalentDtos(Weekly, other.Weekly);
		}
	}

	/// <summary>
	/// Enumeration type for session recurrence kind.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(SessionRecurrenceKindJsonConverter))]
	public struct SessionRecurrenceKind : IEquatable<SessionRecurrenceKind>
	{
		/// <summary>
		/// Create enum value from a string type.
		/// </summary>
		public SessionRecurrenceKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Get the enum value as a string value.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public bool Equals(SessionRecurrenceKind other) =>
			StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true if the other object is equal to this instance.
		/// </summary>
		public override bool Equals(object obj) => obj is SessionRecurrenceKind other && Equals(other);

		/// <summary>
		/// Returns the hashcode for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Compares two enum values.
		/// </summary>
		public static bool operator ==(SessionRecurrenceKind left, SessionRecurrenceKind right) => left.Equals(right);

		/// <summary>
		/// Compares two enum values.
		/// </summary>
		public static bool operator !=(SessionRecurrenceKind left, SessionRecurrenceKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if the enum value is defined.
		/// </summary>
		public bool IsDefined() =>
			Equals(Daily) ||
			Equals(Weekly);

		/// <summary>
		/// Daily
		/// </summary>
		public static readonly SessionRecurrenceKind Daily = new SessionRecurrenceKind("daily");

		/// <summary>
		/// Weekly
		/// </summary>
		public static readonly SessionRecurrenceKind Weekly = new SessionRecurrenceKind("weekly");

		/// <summary>
		/// JSON converter for SessionRecurrenceKind.
		/// </summary>
		public sealed class SessionRecurrenceKindJsonConverter : ServiceEnumJsonConverter<SessionRecurrenceKind>
		{
			/// <summary>
			/// Creates the enum value from a string value.
			/// </summary>
			protected override SessionRecurrenceKind CreateCore(string value) => new SessionRecurrenceKind(value);
		}

		private readonly string m_value;
	}

	/// <summary>
	/// DTO for SessionRecurrenceWeeklyDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SessionRecurrenceWeeklyDto : ServiceDto<SessionRecurrenceWeeklyDto>
	{
		/// <summary>
		/// How many weeks to skip between each week (zero or one for every week).
		/// </summary>
		public int? Skip { get; set; }

		/// <summary>
		/// The week days of the scheduled sessions.
		/// </summary>
		public IReadOnlyList<SessionRecurrenceDay> Days { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SessionRecurrenceWeeklyDto other)
		{
			return other != null
				&& Skip == other.Skip
				&& ServiceDataUtility.AreEquivalentFieldValues(Days, other.Days);
		}
	}

	/// <summary>
	/// DTO for SuccessfulItemDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SuccessfulItemDto : ServiceDto<SuccessfulItemDto>
	{
		/// <summary>
		/// The ID of the item.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The version of the item.
		/// </summary>
		public long? Version { get; set; }

		/// <summary>
		/// The epoch of the item.
		/// </summary>
		public int? Epoch { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SuccessfulItemDto other)
		{
			return other != null
				&& Id == other.Id
				&& Version == other.Version
				&& Epoch == other.Epoch;
		}
	}

	/// <summary>
	/// DTO for SyncDownRequestDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncDownRequestDto : ServiceDto<SyncDownRequestDto>
	{
		/// <summary>
		/// The server identifier.
		/// </summary>
		public string ServerId { get; set; }

		/// <summary>
		/// The client identifier.
		/// </summary>
		public string ClientId { get; set; }

		/// <summary>
		/// The previous sync milestone to sync down from.
		/// </summary>
		public string Since { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SyncDownRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& Since == other.Since;
		}
	}

	/// <summary>
	/// DTO for SyncDownResponseDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncDownResponseDto : ServiceDto<SyncDownResponseDto>
	{
		/// <summary>
		/// The next sync milestone to sync down from.
		/// </summary>
		public string Milestone { get; set; }

		/// <summary>
		/// Whether the results are partial instead of full.
		/// </summary>
		public bool? Partial { get; set; }

		/// <summary>
		/// The items that have changed.
		/// </summary>
		public IReadOnlyList<SyncItemDto> Items { get; set; }

		/// <summary>
		/// The result of an upload.
		/// </summary>
		public IReadOnlyList<UploadResultDto> Uploads { get; set; }

		/// <summary>
		/// Information about previous requests (including the result of the previous requests).
		/// </summary>
		public IReadOnlyList<string> Requests { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SyncDownResponseDto other)
		{
			return other != null
				&& Milestone == other.Milestone
				&& Partial == other.Partial
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
				&& ServiceDataUtility.AreEquivalentFieldValues(Uploads, other.Uploads)
				&& ServiceDataUtility.AreEquivalentFieldValues(Requests, other.Requests);
		}
	}

	/// <summary>
	/// Error values for SyncApi.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public static class SyncErrors
	{
		/// <summary>
		/// Wrong server ID.
		/// </summary>
		public const string WrongServerId = "wrongServerId";

		/// <summary>
		/// Creates a ServiceErrorDto instance.
		/// </summary>
		public static ServiceErrorDto CreateWrongServerId(string message = null) =>
			new ServiceErrorDto(WrongServerId, message ?? "");
	}

	/// <summary>
	/// DTO for SyncItemDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncItemDto : ServiceDto<SyncItemDto>
	{
		/// <summary>
		/// The ID of the item.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Whether the item has been deleted.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("del")]
		public bool? IsDeleted { get; set; }

		/// <summary>
		/// The date that the item was last modified.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("mod")]
		public string ModifiedDate { get; set; }

		/// <summary>
		/// The version of the item.
		/// </summary>
		public long? Version { get; set; }

		/// <summary>
		/// The epoch of the item.
		/// </summary>
		public int? Epoch { get; set; }

		/// <summary>
		/// Heading DTO.
		/// </summary>
		public HeadingDto Heading { get; set; }

		/// <summary>
		/// Schedule DTO.
		/// </summary>
		public ScheduleDto Schedule { get; set; }

		/// <summary>
		/// Progress DTO.
		/// </summary>
		public ProgressDto Progress { get; set; }

		/// <summary>
		/// Extra data.
		/// </summary>
		public string Extra { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SyncItemDto other)
		{
			return other != null
				&& Id == other.Id
				&& IsDeleted == other.IsDeleted
				&& ModifiedDate == other.ModifiedDate
				&& Version == other.Version
				&& Epoch == other.Epoch
				&& ServiceDataUtility.AreEquivalentDtos(Heading, other.Heading)
				&& ServiceDataUtility.AreEquivalentDtos(Schedule, other.Schedule)
				&& ServiceDataUtility.AreEquivalentDtos(Progress, other.Progress)
				&& Extra == other.Extra;
		}
	}

	/// <summary>
	/// Extension methods for SyncService.
	/// </summary>
	public static class SyncServiceUtility
	{

		/// <summary>
		/// Calls the <see cref="IGuidedLearningSyncApi.GetServerIdAsync" /> method.
		/// </summary>
		/// <param name="service">The service client.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static System.Threading.Tasks.Task<ServiceResult<GetServerIdResponseDto>> GetServerIdAsync(this IGuidedLearningSyncApi service, System.Threading.CancellationToken cancellationToken = default) =>
			service.GetServerIdAsync(new GetServerIdRequestDto(), cancellationToken);

		/// <summary>
		/// Calls the <see cref="IGuidedLearningSyncApi.CreateDocumentAsync" /> method.
		/// </summary>
		/// <param name="service">The service client.</param>
		/// <param name="serverId">The server identifier.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="templateToken">The token that identifies the template in the content.</param>
		/// <param name="templateVersion">The version of the template in the content ('latest' or a subsequent publish date).</param>
		/// <param name="externalId">An external identifier to avoid document conflicts when creating the content.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static System.Threading.Tasks.Task<ServiceResult<CreateDocumentResponseDto>> CreateDocumentAsync(this IGuidedLearningSyncApi service, string serverId, string clientId, string templateToken, string templateVersion, string externalId, System.Threading.CancellationToken cancellationToken = default) =>
			service.CreateDocumentAsync(new CreateDocumentRequestDto { ServerId = serverId, ClientId = clientId, TemplateToken = templateToken, TemplateVersion = templateVersion, ExternalId = externalId }, cancellationToken);

		/// <summary>
		/// Calls the <see cref="IGuidedLearningSyncApi.SyncUpAsync" /> method.
		/// </summary>
		/// <param name="service">The service client.</param>
		/// <param name="serverId">The server identifier.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="items">The items.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static System.Threading.Tasks.Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(this IGuidedLearningSyncApi service, string serverId, string clientId, IEnumerable<SyncItemDto> items, System.Threading.CancellationToken cancellationToken = default) =>
			service.SyncUpAsync(new SyncUpRequestDto { ServerId = serverId, ClientId = clientId, Items = items?.ToList() }, cancellationToken);

		/// <summary>
		/// Calls the <see cref="IGuidedLearningSyncApi.SyncDownAsync" /> method.
		/// </summary>
		/// <param name="service">The service client.</param>
		/// <param name="serverId">The server identifier.</param>
		/// <param name="clientId">The client identifier.</param>
		/// <param name="since">The previous sync milestone to sync down from.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static System.Threading.Tasks.Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(this IGuidedLearningSyncApi service, string serverId, string clientId, string since = default, System.Threading.CancellationToken cancellationToken = default) =>
			service.SyncDownAsync(new SyncDownRequestDto { ServerId = serverId, ClientId = clientId, Since = since }, cancellationToken);

		/// <summary>
		/// Calls the <see cref="IGuidedLearningSyncApi.GetSyncItemAsync" /> method.
		/// </summary>
		/// <param name="service">The service client.</param>
		/// <param name="syncId">The sync ID of the item to retrieve.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static System.Threading.Tasks.Task<ServiceResult<GetSyncItemResponseDto>> GetSyncItemAsync(this IGuidedLearningSyncApi service, string syncId, System.Threading.CancellationToken cancellationToken = default)
		{
			var parts = syncId?.Split('/');
			return service.GetSyncItemAsync(new GetSyncItemRequestDto { DocId = parts?[0], Kind = parts?.ElementAtOrDefault(1) ?? "heading" }, cancellationToken);
		}
	}

	/// <summary>
	/// DTO for SyncUpRequestDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncUpRequestDto : ServiceDto<SyncUpRequestDto>
	{
		/// <summary>
		/// The server identifier.
		/// </summary>
		public string ServerId { get; set; }

		/// <summary>
		/// The client identifier.
		/// </summary>
		public string ClientId { get; set; }

		/// <summary>
		/// Information about the items being uploaded.
		/// </summary>
		public IReadOnlyList<SyncItemDto> Items { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SyncUpRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	/// <summary>
	/// DTO for SyncUpResponseDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncUpResponseDto : ServiceDto<SyncUpResponseDto>
	{
		/// <summary>
		/// The ID of the upload.
		/// </summary>
		public string UploadId { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SyncUpResponseDto other)
		{
			return other != null
				&& UploadId == other.UploadId;
		}
	}

	/// <summary>
	/// DTO for UploadResultDto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class UploadResultDto : ServiceDto<UploadResultDto>
	{
		/// <summary>
		/// The ID of the upload.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The successful items.
		/// </summary>
		public IReadOnlyList<SuccessfulItemDto> Success { get; set; }

		/// <summary>
		/// The conflicting items.
		/// </summary>
		public IReadOnlyList<ConflictingItemDto> Conflicts { get; set; }

		/// <summary>
		/// The error items.
		/// </summary>
		public IReadOnlyList<ErrorItemDto> Errors { get; set; }

		/// <summary>
		/// Returns true if the objects are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(UploadResultDto other)
		{
			return other != null
				&& Id == other.Id
				&& ServiceDataUtility.AreEquivalentFieldValues(Success, other.Success)
				&& ServiceDataUtility.AreEquivalentFieldValues(Conflicts, other.Conflicts)
				&& ServiceDataUtility.AreEquivalentFieldValues(Errors, other.Errors);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LearningApi.v1
{
	/// <summary>
	/// [enum from planScreenCategories]
	/// </summary>
	[JsonConverter(typeof(GuidedLearningPlanScreenKindJsonConverter))]
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public struct GuidedLearningPlanScreenKind : IEquatable<GuidedLearningPlanScreenKind>
	{
		/// <summary>
		/// Creates a <see cref="GuidedLearningPlanScreenKind"/> from the specified string.
		/// </summary>
		/// <param name="value"></param>
		public GuidedLearningPlanScreenKind(string value)
		{
			// Values are kept as given, so undefined strings survive a JSON round trip; a null
			// value behaves like "".
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true iff the other value is equal.
		/// </summary>
		public bool Equals(GuidedLearningPlanScreenKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true iff the other object is also a <see cref="GuidedLearningPlanScreenKind"/> and equal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuidedLearningPlanScreenKind && Equals((GuidedLearningPlanScreenKind) obj);

		/// <summary>
		/// Returns the hash code.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns true iff the values are equal.
		/// </summary>
		public static bool operator ==(GuidedLearningPlanScreenKind left, GuidedLearningPlanScreenKind right) => left.Equals(right);

		/// <summary>
		/// Returns true iff the values are not equal.
		/// </summary>
		public static bool operator !=(GuidedLearningPlanScreenKind left, GuidedLearningPlanScreenKind right) => !left.Equals(right);

		/// <summary>
		/// Returns whether the value is defined.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns the defined values.
		/// </summary>
		public static IReadOnlyList<GuidedLearningPlanScreenKind> GetValues() => s_values;

		/// <summary>
		/// None
		/// </summary>
		public static readonly GuidedLearningPlanScreenKind None = new GuidedLearningPlanScreenKind("None");
		/// <summary>
		/// Command
		/// </summary>
		public static readonly GuidedLearningPlanScreenKind Command = new GuidedLearningPlanScreenKind("Command");
		/// <summary>
		/// Reference
		/// </summary>
		public static readonly GuidedLearningPlanScreenKind Reference = new GuidedLearningPlanScreenKind("Reference");
		/// <summary>
		/// Text Range
		/// </summary>
		public static readonly GuidedLearningPlanScreenKind TextRange = new GuidedLearningPlanScreenKind("TextRange");
		/// <summary>
		/// Unknown
		/// </summary>
		public static readonly GuidedLearningPlanScreenKind Unknown = new GuidedLearningPlanScreenKind("Unknown");
		/// <summary>
		/// Video
		/// </summary>
		public static readonly GuidedLearningPlanScreenKind Video = new GuidedLearningPlanScreenKind("Video");
		/// <summary>
		/// Web
		/// </summary>
		public static readonly GuidedLearningPlanScreenKind Web = new GuidedLearningPlanScreenKind("Web");

		/// <summary>
		/// This list must stay declared after the seven static fields it lists, or static
		/// initialization order would fill it with defaults. Matching is case-insensitive, so
		/// "video" counts as defined and equals Video.
		/// </summary>
		private static readonly ReadOnlyCollection<GuidedLearningPlanScreenKind> s_values = new ReadOnlyCollection<GuidedLearningPlanScreenKind>(new[] { None, Command, Reference, TextRange, Unknown, Video, Web });

		/// <summary>
		/// Equality and hashing both go through OrdinalIgnoreCase on ToString(), so they agree with
		/// each other.
		/// </summary>
		private readonly string m_value;

		/// <summary>
		/// JSON converter for <see cref="GuidedLearningPlanScreenKind"/>.
		/// </summary>
		public sealed class GuidedLearningPlanScreenKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningPlanScreenKind>
		{
			/// <inheritdoc />
			protected override GuidedLearningPlanScreenKind CreateCore(string value) => new GuidedLearningPlanScreenKind(value);
		}
	}

	/// <summary>
	/// SessionInfo
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanSessionInfoDto : ServiceDto<GuidedLearningPlanSessionInfoDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GuidedLearningPlanSessionInfoDto"/>.
		/// </summary>
		public GuidedLearningPlanSessionInfoDto()
		{
		}

		/// <summary>
		/// screens
		/// </summary>
		public IReadOnlyList<GuidedLearningPlanScreenInfoDto> Screens { get; set; }

		/// <summary>
		/// sessionDate
		/// </summary>
		public string SessionDate { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GuidedLearningPlanSessionInfoDto other)
		{
			// Screens are compared element by element through the utility rather than by
			// reference, so order matters; SessionDate is compared as a raw string, not as a
			// parsed date.
			return other is object &&
				ServiceDataUtility.AreEquivalentFieldValues(Screens, other.Screens) &&
				SessionDate == other.SessionDate;
		}
	}

	/// <summary>
	/// SuggestedResource
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningSuggestedResourceDto : ServiceDto<GuidedLearningSuggestedResourceDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GuidedLearningSuggestedResourceDto"/>.
		/// </summary>
		public GuidedLearningSuggestedResourceDto()
		{
		}

		/// <summary>
		/// resourceId
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// count
		/// </summary>
		public int? Count { get; set; }

		/// <summary>
		/// title
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// isLocked
		/// </summary>
		public bool? IsLocked { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GuidedLearningSuggestedResourceDto other)
		{
			// All four fields must match, and each nullable field equals only null when unset.
			return other is object &&
				ResourceId == other.ResourceId &&
				Count == other.Count &&
				Title == other.Title &&
				IsLocked == other.IsLocked;
		}
	}

	/// <summary>
	/// Template
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningTemplateDataDto : ServiceDto<GuidedLearningTemplateDataDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GuidedLearningTemplateDataDto"/>.
		/// </summary>
		public GuidedLearningTemplateDataDto()
		{
		}

		/// <summary>
		/// token
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// version
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// ResourceId
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// thumbnailImage
		/// </summary>
		public GuidedLearningThumbnailImageDataDto ThumbnailImage { get; set; }

		/// <summary>
		/// thumbnailImageUrl
		/// </summary>
		public string ThumbnailImageUrl { get; set; }

		/// <summary>
		/// Language
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// title
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// authors
		/// </summary>
		public IReadOnlyList<string> Authors { get; set; }

		/// <summary>
		/// defaultSessionsCount
		/// </summary>
		public int? DefaultSessionsCount { get; set; }

		/// <summary>
		/// AverageSessionMinutes
		/// </summary>
		public int? AverageSessionMinutes { get; set; }

		/// <summary>
		/// defaultScheduleSettings
		/// </summary>
		public GuidedLearningPlanScheduleSettingsDto DefaultScheduleSettings { get; set; }

		/// <summary>
		/// requirements
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateRequirementDto> Requirements { get; set; }

		/// <summary>
		/// SuggestedResources
		/// </summary>
		public IReadOnlyList<GuidedLearningSuggestedResourceDto> SuggestedResources { get; set; }

		/// <summary>
		/// entries
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateEntryDto> Entries { get; set; }

		/// <summary>
		/// possibleSessionDivisions
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateSessionDivisionDataDto> PossibleSessionDivisions { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GuidedLearningTemplateDataDto other)
		{
			// Nested DTOs and lists are compared deeply through ServiceDataUtility, while scalars
			// use ==. Authors and the other lists compare in order, so a reordered list is not
			// equivalent.
			return other is object &&
				Token == other.Token &&
				Version == other.Version &&
				ResourceId == other.ResourceId &&
				ServiceDataUtility.AreEquivalentDtos(ThumbnailImage, other.ThumbnailImage) &&
				ThumbnailImageUrl == other.ThumbnailImageUrl &&
				Language == other.Language &&
				Title == other.Title &&
				ServiceDataUtility.AreEquivalentFieldValues(Authors, other.Authors) &&
				DefaultSessionsCount == other.DefaultSessionsCount &&
				AverageSessionMinutes == other.AverageSessionMinutes &&
				ServiceDataUtility.AreEquivalentDtos(DefaultScheduleSettings, other.DefaultScheduleSettings) &&
				ServiceDataUtility.AreEquivalentFieldValues(Requirements, other.Requirements) &&
				ServiceDataUtility.AreEquivalentFieldValues(SuggestedResources, other.SuggestedResources) &&
				ServiceDataUtility.AreEquivalentFieldValues(Entries, other.Entries) &&
				ServiceDataUtility.AreEquivalentFieldValues(PossibleSessionDivisions, other.PossibleSessionDivisions);
		}
	}

	/// <summary>
	/// Template entry
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningTemplateEntryDto : ServiceDto<GuidedLearningTemplateEntryDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GuidedLearningTemplateEntryDto"/>.
		/// </summary>
		public GuidedLearningTemplateEntryDto()
		{
		}

		/// <summary>
		/// kind
		/// </summary>
		public GuidedLearningPlanEntryKind? Kind { get; set; }

		/// <summary>
		/// depth
		/// </summary>
		public int? Depth { get; set; }

		/// <summary>
		/// title
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// screenCategory
		/// </summary>
		public string ScreenCategory { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GuidedLearningTemplateEntryDto other)
		{
			// Kind compares with the == of GuidedLearningPlanEntryKind lifted to nullable;
			// ScreenCategory is a plain string here and is compared case-sensitively, unlike
			// GuidedLearningPlanScreenKind.
			return other is object &&
				Kind == other.Kind &&
				Depth == other.Depth &&
				Title == other.Title &&
				ScreenCategory == other.ScreenCategory;
		}
	}

	/// <summary>
	/// requirement
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningTemplateRequirementDto : ServiceDto<GuidedLearningTemplateRequirementDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GuidedLearningTemplateRequirementDto"/>.
		/// </summary>
		public GuidedLearningTemplateRequirementDto()
		{
		}

		/// <summary>
		/// isLocked
		/// </summary>
		public bool? IsLocked { get; set; }

		/// <summary>
		/// Title
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// CommandUri
		/// </summary>
		public string CommandUri { get; set; }

		/// <summary>
		/// Language
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// ResourceId
		/// </summary>
		public string ResourceId { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementDto other)
		{
			// Every field must match; CommandUri is compared as text, so two URIs that mean the
			// same thing but are written differently are not equivalent.
			return other is object &&
				IsLocked == other.IsLocked &&
				Title == other.Title &&
				CommandUri == other.CommandUri &&
				Language == other.Language &&
				ResourceId == other.ResourceId;
		}
	}

	/// <summary>
	/// SessionDivision
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningTemplateSessionDivisionDataDto : ServiceDto<GuidedLearningTemplateSessionDivisionDataDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GuidedLearningTemplateSessionDivisionDataDto"/>.
		/// </summary>
		public GuidedLearningTemplateSessionDivisionDataDto()
		{
		}

		/// <summary>
		/// sessionStartScreenIndexes
		/// </summary>
		public IReadOnlyList<int> SessionStartScreenIndexes { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GuidedLearningTemplateSessionDivisionDataDto other)
		{
			// The index lists must hold the same values in the same order; for example [0, 3] does
			// not match [3, 0].
			return other is object &&
				ServiceDataUtility.AreEquivalentFieldValues(SessionStartScreenIndexes, other.SessionStartScreenIndexes);
		}
	}

	/// <summary>
	/// ThumbnailImage
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningThumbnailImageDataDto : ServiceDto<GuidedLearningThumbnailImageDataDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GuidedLearningThumbnailImageDataDto"/>.
		/// </summary>
		public GuidedLearningThumbnailImageDataDto()
		{
		}

		/// <summary>
		/// location
		/// </summary>
		public string Location { get; set; }

		/// <summary>
		/// isBanner
		/// </summary>
		public bool? IsBanner { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GuidedLearningThumbnailImageDataDto other)
		{
			// Location compares case-sensitively, and an unset IsBanner does not match false.
			return other is object &&
				Location == other.Location &&
				IsBanner == other.IsBanner;
		}
	}

	/// <summary>
	/// Save Plan Progress
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class SavePlanProgressRequestDto : ServiceDto<SavePlanProgressRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="SavePlanProgressRequestDto"/>.
		/// </summary>
		public SavePlanProgressRequestDto()
		{
		}

		/// <summary>
		/// planId
		/// </summary>
		public string PlanId { get; set; }

		/// <summary>
		/// Progress
		/// </summary>
		public GuidedLearningPlanProgressDto Progress { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(SavePlanProgressRequestDto other)
		{
			// Progress is compared deeply through the utility; two null Progress values are
			// equivalent.
			return other is object &&
				PlanId == other.PlanId &&
				ServiceDataUtility.AreEquivalentDtos(Progress, other.Progress);
		}
	}

	/// <summary>
	/// Save Plan Progress
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class SavePlanProgressResponseDto : ServiceDto<SavePlanProgressResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="SavePlanProgressResponseDto"/>.
		/// </summary>
		public SavePlanProgressResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(SavePlanProgressResponseDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}

	/// <summary>
	/// Reloads templates for the specified tokens.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpdateTemplatesRequestDto : ServiceDto<UpdateTemplatesRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UpdateTemplatesRequestDto"/>.
		/// </summary>
		public UpdateTemplatesRequestDto()
		{
		}

		/// <summary>
		/// The template tokens of the templates to reload.
		/// </summary>
		public IReadOnlyList<string> Tokens { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(UpdateTemplatesRequestDto other)
		{
			// Tokens are compared in order, so the same tokens listed in a different order are not
			// equivalent.
			return other is object &&
				ServiceDataUtility.AreEquivalentFieldValues(Tokens, other.Tokens);
		}
	}

	/// <summary>
	/// Reloads templates for the specified tokens.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpdateTemplatesResponseDto : ServiceDto<UpdateTemplatesResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UpdateTemplatesResponseDto"/>.
		/// </summary>
		public UpdateTemplatesResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(UpdateTemplatesResponseDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}

	/// <summary>
	/// Upgrade Plan
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpgradePlanRequestDto : ServiceDto<UpgradePlanRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UpgradePlanRequestDto"/>.
		/// </summary>
		public UpgradePlanRequestDto()
		{
		}

		/// <summary>
		/// The plan id to upgrade.
		/// </summary>
		public string PlanId { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(UpgradePlanRequestDto other)
		{
			// PlanId compares with ordinal, case-sensitive string equality.
			return other is object &&
				PlanId == other.PlanId;
		}
	}

	/// <summary>
	/// Upgrade Plan
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpgradePlanResponseDto : ServiceDto<UpgradePlanResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UpgradePlanResponseDto"/>.
		/// </summary>
		public UpgradePlanResponseDto()
		{
		}

		/// <summary>
		/// Will be null if the plan no longer exists.
		/// </summary>
		public GuidedLearningPlanDataDto PlanData { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(UpgradePlanResponseDto other)
		{
			// A null PlanData, which marks a plan that no longer exists, is equivalent only to
			// another null.
			return other is object &&
				ServiceDataUtility.AreEquivalentDtos(PlanData, other.PlanData);
		}
	}
}

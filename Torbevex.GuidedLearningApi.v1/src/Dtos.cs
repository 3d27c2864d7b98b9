#pragma warning disable 1591
namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A subset of the properties of a Guided Learning template.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningTemplateSettingsDto : global::Facility.Core.ServiceDto<GuidedLearningTemplateSettingsDto>
	{
		public GuidedLearningTemplateSettingsDto()
		{
		}

		/// <summary>
		/// Each flag says whether the matching template field should be filled in on results. Null
		/// means the caller did not ask about that field.
		/// </summary>
		public bool? TokenField { get; set; }
		public bool? VersionField { get; set; }
		public bool? ResourceIdField { get; set; }
		public bool? TitleField { get; set; }
		public bool? DescriptionField { get; set; }
		public bool? ThumbnailImageUrlField { get; set; }
		public bool? KindField { get; set; }
		public bool? LanguageField { get; set; }
		public bool? AssociatedResourceIdsField { get; set; }
		public bool? AuthorsField { get; set; }
		public bool? LevelField { get; set; }
		public bool? AverageSessionMinutesField { get; set; }
		public bool? ReferencesField { get; set; }
		public bool? SessionRecurrenceField { get; set; }
		public bool? SessionDivisionsField { get; set; }
		public bool? EntriesField { get; set; }
		public bool? IsRecommendedField { get; set; }
		public bool? RequirementsField { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateSettingsDto other)
		{
			// Compares every flag by value. Null and false count as different here, so a field
			// left unset is not equivalent to one set to false.
			return other is object &&
				TokenField == other.TokenField &&
				VersionField == other.VersionField &&
				ResourceIdField == other.ResourceIdField &&
				TitleField == other.TitleField &&
				DescriptionField == other.DescriptionField &&
				ThumbnailImageUrlField == other.ThumbnailImageUrlField &&
				KindField == other.KindField &&
				LanguageField == other.LanguageField &&
				AssociatedResourceIdsField == other.AssociatedResourceIdsField &&
				AuthorsField == other.AuthorsField &&
				LevelField == other.LevelField &&
				AverageSessionMinutesField == other.AverageSessionMinutesField &&
				ReferencesField == other.ReferencesField &&
				SessionRecurrenceField == other.SessionRecurrenceField &&
				SessionDivisionsField == other.SessionDivisionsField &&
				EntriesField == other.EntriesField &&
				IsRecommendedField == other.IsRecommendedField &&
				RequirementsField == other.RequirementsField;
		}
	}

	/// <summary>
	/// Lists plans.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ListPlansRequestDto : global::Facility.Core.ServiceDto<ListPlansRequestDto>
	{
		public ListPlansRequestDto()
		{
		}

		/// <summary>
		/// The maximum number of plans to return in one call.
		/// </summary>
		public int? Limit { get; set; }
		/// <summary>
		/// Opaque token returned from a preceding call to continue listing plans on subsequent calls. To enumerate all plans matching the request, enumerate until this value is null.
		/// </summary>
		public string? Next { get; set; }
		/// <summary>
		/// Populates a subset of the fields on individual results.
		/// </summary>
		public GuidedLearningPlanSettingsDto? Settings { get; set; }

		public override bool IsEquivalentTo(ListPlansRequestDto other)
		{
			// Settings is compared by content through AreEquivalentDtos, not by reference, so two
			// requests with equal but separately built settings count as equivalent.
			return other is object &&
				Limit == other.Limit &&
				Next == other.Next &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
		}
	}

	/// <summary>
	/// Lists plans.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ListPlansResponseDto : global::Facility.Core.ServiceDto<ListPlansResponseDto>
	{
		public ListPlansResponseDto()
		{
		}

		/// <summary>
		/// The plans.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<GuidedLearningPlanDto> Plans { get; set; } = null!;
		/// <summary>
		/// Opaque token to fetch more plans by passing to subsequent calls. To enumerate all plans matching the request, enumerate until this value is null.
		/// </summary>
		public string? Next { get; set; }

		public override bool IsEquivalentTo(ListPlansResponseDto other)
		{
			// Plans is compared item by item through AreEquivalentFieldValues, so two responses
			// with equal plans in the same order are equivalent even when the lists are different
			// instances.
			return other is object &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Plans, other.Plans) &&
				Next == other.Next;
		}
	}

	/// <summary>
	/// Updates the user's progress in the plan.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpdatePlanProgressRequestDto : global::Facility.Core.ServiceDto<UpdatePlanProgressRequestDto>
	{
		public UpdatePlanProgressRequestDto()
		{
		}

		/// <summary>
		/// Left null! by default; the caller must set it to name the plan whose progress is
		/// updated.
		/// </summary>
		public string PlanId { get; set; } = null!;
		/// <summary>
		/// The index of the screen that the user has recently been viewed or is in progress. Set to null to clear the plan&apos;s &quot;current screen index&quot;.
		/// </summary>
		public int? CurrentScreenIndex { get; set; }
		/// <summary>
		/// The index of the session that the user has completed. Specify a negative value to remove the most recent completed screen index if its value is equal to the provided value. Specify a value greater than or equal to zero to add the provided session index to the list completed session indices.
		/// </summary>
		public int? CompletedScreenIndex { get; set; }
		/// <summary>
		/// The number of seconds to add to the cumulative number of seconds spent viewing the plan.
		/// </summary>
		public int? SecondsToAdd { get; set; }

		public override bool IsEquivalentTo(UpdatePlanProgressRequestDto other)
		{
			return other is object &&
				PlanId == other.PlanId &&
				CurrentScreenIndex == other.CurrentScreenIndex &&
				CompletedScreenIndex == other.CompletedScreenIndex &&
				SecondsToAdd == other.SecondsToAdd;
		}
	}

	/// <summary>
	/// Updates the user&apos;s progress in the plan.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpdatePlanProgressResponseDto : global::Facility.Core.ServiceDto<UpdatePlanProgressResponseDto>
	{
		public UpdatePlanProgressResponseDto()
		{
		}

		/// <summary>
		/// The progress of the plan.
		/// </summary>
		public GuidedLearningPlanProgressDto Progress { get; set; } = null!;

		/// <summary>
		/// Progress is compared by content through AreEquivalentDtos rather than by reference.
		/// </summary>
		public override bool IsEquivalentTo(UpdatePlanProgressResponseDto other)
		{
			return other is object &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Progress, other.Progress);
		}
	}
}
#pragma warning restore 1591

#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanDataDto : global::Facility.Core.ServiceDto<GuidedLearningPlanDataDto>
	{
		public GuidedLearningPlanDataDto()
		{
		}

		/// <summary>
		/// The unique identifier for the plan instance.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The title to display for the user.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The template data for the plan instance.
		/// </summary>
		public GuidedLearningTemplateDataDto TemplateData { get; set; }

		/// <summary>
		/// The screens, headings, and other structures that appear in the plan.
		/// </summary>
		public IReadOnlyList<GuidedLearningPlanEntryDto> Entries { get; set; }

		/// <summary>
		/// YYYY-MM-DD dates of sessions in chronological order.
		/// </summary>
		public IReadOnlyList<string> SessionDates { get; set; }

		/// <summary>
		/// The settings when the plan acts like a schedule.
		/// </summary>
		public GuidedLearningPlanScheduleSettingsDto ScheduleSettings { get; set; }

		/// <summary>
		/// The saved status of the Guided Learning plan, or null.
		/// </summary>
		public GuidedLearningPlanProgressDto Progress { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GuidedLearningPlanDataDto? other)
		{
			return other is object &&
				Id == other.Id &&
				Title == other.Title &&
				ServiceDataUtility.AreEquivalentDtos(TemplateData, other.TemplateData) &&
				ServiceDataUtility.AreEquivalentFieldValues(Entries, other.Entries) &&
				ServiceDataUtility.AreEquivalentFieldValues(SessionDates, other.SessionDates) &&
				ServiceDataUtility.AreEquivalentDtos(ScheduleSettings, other.ScheduleSettings) &&
				ServiceDataUtility.AreEquivalentDtos(Progress, other.Progress);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

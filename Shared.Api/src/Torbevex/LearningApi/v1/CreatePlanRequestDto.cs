#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CreatePlanRequestDto : global::Facility.Core.ServiceDto<CreatePlanRequestDto>
	{
		public CreatePlanRequestDto()
		{
		}

		/// <summary>
		/// The token of the template to create a plan from.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// The title of the plan.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The settings when the plan acts like a schedule.
		/// </summary>
		public GuidedLearningPlanScheduleSettingsDto ScheduleSettings { get; set; }

		/// <summary>
		/// The sessions to replace those specified in the associated template, or null to use the template sessions.
		/// </summary>
		public IReadOnlyList<GuidedLearningPlanSessionInfoDto> Sessions { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(CreatePlanRequestDto? other)
		{
			return other is object &&
				TemplateToken == other.TemplateToken &&
				Title == other.Title &&
				ServiceDataUtility.AreEquivalentDtos(ScheduleSettings, other.ScheduleSettings) &&
				ServiceDataUtility.AreEquivalentFieldValues(Sessions, other.Sessions);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetOverviewPlanInfosResponseDto : global::Facility.Core.ServiceDto<GetOverviewPlanInfosResponseDto>
	{
		public GetOverviewPlanInfosResponseDto()
		{
		}

		/// <summary>
		/// Information about available, started, and completed Guided Learning plans.
		/// </summary>
		public IReadOnlyList<GuidedLearningOverviewPlanInfoDto> PlanInfos { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GetOverviewPlanInfosResponseDto? other)
		{
			return other is object &&
				ServiceDataUtility.AreEquivalentFieldValues(PlanInfos, other.PlanInfos);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPlanDataResponseDto : global::Facility.Core.ServiceDto<GetPlanDataResponseDto>
	{
		public GetPlanDataResponseDto()
		{
		}

		/// <summary>
		/// The plan data.
		/// </summary>
		public GuidedLearningPlanDataDto PlanData { get; set; }

		/// <summary>
		/// True if the associated template has changed since the plan was created.
		/// </summary>
		public bool? CanUpgrade { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GetPlanDataResponseDto? other)
		{
			return other is object &&
				ServiceDataUtility.AreEquivalentDtos(PlanData, other.PlanData) &&
				CanUpgrade == other.CanUpgrade;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

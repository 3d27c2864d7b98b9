#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CreatePlanResponseDto : global::Facility.Core.ServiceDto<CreatePlanResponseDto>
	{
		public CreatePlanResponseDto()
		{
		}

		/// <summary>
		/// The plan.
		/// </summary>
		public GuidedLearningPlanDataDto PlanData { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(CreatePlanResponseDto? other)
		{
			return other is object &&
				ServiceDataUtility.AreEquivalentDtos(PlanData, other.PlanData);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

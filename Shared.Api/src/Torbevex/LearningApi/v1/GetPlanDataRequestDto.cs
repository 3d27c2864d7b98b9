#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPlanDataRequestDto : global::Facility.Core.ServiceDto<GetPlanDataRequestDto>
	{
		public GetPlanDataRequestDto()
		{
		}

		/// <summary>
		/// The unique identifier of the Learning Plan.
		/// </summary>
		public string PlanId { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GetPlanDataRequestDto? other)
		{
			return other is object &&
				PlanId == other.PlanId;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

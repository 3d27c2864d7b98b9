#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetOverviewPlanInfosRequestDto : global::Facility.Core.ServiceDto<GetOverviewPlanInfosRequestDto>
	{
		public GetOverviewPlanInfosRequestDto()
		{
		}

		/// <summary>
		/// Indicates whether the client has all requirements of the templates.
		/// </summary>
		public bool? HaveAllRequirements { get; set; }

		/// <summary>
		/// How long to spend trying to answer requirement questions for templates, in milliseconds.
		/// </summary>
		public int? RequirementCheckTimeoutMillis { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GetOverviewPlanInfosRequestDto? other)
		{
			return other is object &&
				HaveAllRequirements == other.HaveAllRequirements &&
				RequirementCheckTimeoutMillis == other.RequirementCheckTimeoutMillis;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

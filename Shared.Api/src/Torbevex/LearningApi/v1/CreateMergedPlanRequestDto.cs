#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CreateMergedPlanRequestDto : global::Facility.Core.ServiceDto<CreateMergedPlanRequestDto>
	{
		public CreateMergedPlanRequestDto()
		{
		}

		/// <summary>
		/// The token of the template to create a plan from.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// The other templates to be merged into this plan.
		/// </summary>
		public IReadOnlyList<string> MergeableTemplateTokens { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(CreateMergedPlanRequestDto? other)
		{
			return other is object &&
				TemplateToken == other.TemplateToken &&
				ServiceDataUtility.AreEquivalentFieldValues(MergeableTemplateTokens, other.MergeableTemplateTokens);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

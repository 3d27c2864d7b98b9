#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CanMergeTemplatesRequestDto : global::Facility.Core.ServiceDto<CanMergeTemplatesRequestDto>
	{
		public CanMergeTemplatesRequestDto()
		{
		}

		/// <summary>
		/// The token of the template to see if it can be merged.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// The tokens of the templates to merge with the above mentioned template.
		/// </summary>
		public IReadOnlyList<string> MergeableTemplateTokens { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(CanMergeTemplatesRequestDto? other)
		{
			return other is object &&
				TemplateToken == other.TemplateToken &&
				ServiceDataUtility.AreEquivalentFieldValues(MergeableTemplateTokens, other.MergeableTemplateTokens);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

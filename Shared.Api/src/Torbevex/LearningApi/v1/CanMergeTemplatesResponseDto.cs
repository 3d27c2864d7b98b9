#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CanMergeTemplatesResponseDto : global::Facility.Core.ServiceDto<CanMergeTemplatesResponseDto>
	{
		public CanMergeTemplatesResponseDto()
		{
		}

		/// <summary>
		/// Indicates that the provided templates can be merged. null if a template token was invalid.
		/// </summary>
		public bool? CanMerge { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(CanMergeTemplatesResponseDto? other)
		{
			return other is object &&
				CanMerge == other.CanMerge;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

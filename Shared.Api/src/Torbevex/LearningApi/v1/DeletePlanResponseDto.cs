#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class DeletePlanResponseDto : global::Facility.Core.ServiceDto<DeletePlanResponseDto>
	{
		public DeletePlanResponseDto()
		{
		}

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(DeletePlanResponseDto? other)
		{
			return other is object;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

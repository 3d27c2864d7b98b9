#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTemplateDataRequestDto : global::Facility.Core.ServiceDto<GetTemplateDataRequestDto>
	{
		public GetTemplateDataRequestDto()
		{
		}

		/// <summary>
		/// The unique identifier of the Learning Plan Template.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GetTemplateDataRequestDto? other)
		{
			return other is object &&
				TemplateToken == other.TemplateToken;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

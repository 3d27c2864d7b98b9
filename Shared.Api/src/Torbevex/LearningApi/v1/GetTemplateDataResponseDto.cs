#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTemplateDataResponseDto : global::Facility.Core.ServiceDto<GetTemplateDataResponseDto>
	{
		public GetTemplateDataResponseDto()
		{
		}

		/// <summary>
		/// The template data.
		/// </summary>
		public GuidedLearningTemplateDataDto TemplateData { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GetTemplateDataResponseDto? other)
		{
			return other is object &&
				ServiceDataUtility.AreEquivalentDtos(TemplateData, other.TemplateData);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

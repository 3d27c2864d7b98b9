using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class CreateTemplateResponseDto : ServiceDto<CreateTemplateResponseDto>
	{
		public CreateTemplateResponseDto() {}

		/// <summary>
		/// Returns the template as it was successfully created, or null if the template already existed with the same token.
		/// </summary>
		public GuidedLearningTemplateDto Created { get; set; }

		/// <summary>
		/// Returns the existing template, or null if there was not an existing template with the same token.
		/// </summary>
		public GuidedLearningTemplateDto Existing { get; set; }

		public override bool IsEquivalentTo(CreateTemplateResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(Created, other.Created)
				&& ServiceDataUtility.AreEquivalentDtos(Existing, other.Existing);
		}
	}
}

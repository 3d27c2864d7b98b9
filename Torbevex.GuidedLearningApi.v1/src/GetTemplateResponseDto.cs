using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTemplateResponseDto : ServiceDto<GetTemplateResponseDto>
	{
		public GetTemplateResponseDto() {}

		public GuidedLearningTemplateDto Template { get; set; }

		public override bool IsEquivalentTo(GetTemplateResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(Template, other.Template);
		}
	}
}

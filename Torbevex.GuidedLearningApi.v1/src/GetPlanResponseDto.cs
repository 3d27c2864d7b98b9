using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPlanResponseDto : ServiceDto<GetPlanResponseDto>
	{
		public GetPlanResponseDto() {}

		public GuidedLearningPlanDto Plan { get; set; }

		public override bool IsEquivalentTo(GetPlanResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(Plan, other.Plan);
		}
	}
}

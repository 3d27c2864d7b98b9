using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class DeletePlanResponseDto : ServiceDto<DeletePlanResponseDto>
	{
		public DeletePlanResponseDto() {}

		public override bool IsEquivalentTo(DeletePlanResponseDto other)
		{
			return other != null
				;
		}
	}
}

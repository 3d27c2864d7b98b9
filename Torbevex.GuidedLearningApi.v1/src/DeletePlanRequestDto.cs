using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Delete an existing plan.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class DeletePlanRequestDto : ServiceDto<DeletePlanRequestDto>
	{
		public DeletePlanRequestDto() {}

		/// <summary>
		/// The id of the plan to remove.
		/// </summary>
		public string PlanId { get; set; }

		public override bool IsEquivalentTo(DeletePlanRequestDto other)
		{
			return other != null
				&& PlanId == other.PlanId;
		}
	}
}

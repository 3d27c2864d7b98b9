using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Get an existing plan.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPlanRequestDto : ServiceDto<GetPlanRequestDto>
	{
		public GetPlanRequestDto() {}

		/// <summary>
		/// The id of the plan to retrieve.
		/// </summary>
		public string PlanId { get; set; }

		/// <summary>
		/// If present and `true`, exclude the template's sessionDivisions from the returned plan.
		/// </summary>
		public bool? ExcludeTemplateSessionDivisionsField { get; set; }

		public override bool IsEquivalentTo(GetPlanRequestDto other)
		{
			return other != null
				&& PlanId == other.PlanId
				&& ExcludeTemplateSessionDivisionsField == other.ExcludeTemplateSessionDivisionsField;
		}
	}
}

using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Create a new plan.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class CreatePlanRequestDto : ServiceDto<CreatePlanRequestDto>
	{
		public CreatePlanRequestDto() {}

		/// <summary>
		/// The template token identifying the template, e.g. `gl:questions-about-the-bible`.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// The revision of the template to use when creating the plan. Defaults to the latest revision.
		/// </summary>
		public string TemplateRevision { get; set; }

		public override bool IsEquivalentTo(CreatePlanRequestDto other)
		{
			return other != null
				&& TemplateToken == other.TemplateToken
				&& TemplateRevision == other.TemplateRevision;
		}
	}
}

using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A resource.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementResourceDto : ServiceDto<GuidedLearningTemplateRequirementResourceDto>
	{
		/// <summary>
		/// Title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Resource ID.
		/// </summary>
		public string ResourceId { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementResourceDto other)
		{
			return other is object &&
				Title == other.Title &&
				ResourceId == other.ResourceId;
		}
	}
}

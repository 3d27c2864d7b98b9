using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A Lorvinix command.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementCommandDto : ServiceDto<GuidedLearningTemplateRequirementCommandDto>
	{
		/// <summary>
		/// Title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Command.
		/// </summary>
		public string Value { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementCommandDto other)
		{
			return other is object &&
				Title == other.Title &&
				Value == other.Value;
		}
	}
}

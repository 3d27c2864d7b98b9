using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A Lorvinix command screen.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenCommandDto : ServiceDto<GuidedLearningTemplateScreenCommandDto>
	{
		/// <summary>
		/// Command.
		/// </summary>
		public string Value { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateScreenCommandDto other)
		{
			return other is object &&
				Value == other.Value;
		}
	}
}

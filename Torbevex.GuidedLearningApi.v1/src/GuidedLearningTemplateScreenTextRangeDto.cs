using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A text range screen.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenTextRangeDto : ServiceDto<GuidedLearningTemplateScreenTextRangeDto>
	{
		/// <summary>
		/// Resource ID.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// Saved.
		/// </summary>
		public string Saved { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateScreenTextRangeDto other)
		{
			return other is object &&
				ResourceId == other.ResourceId &&
				Saved == other.Saved;
		}
	}
}

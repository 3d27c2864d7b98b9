using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// An entry.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateEntryDto : ServiceDto<GuidedLearningTemplateEntryDto>
	{
		/// <summary>
		/// The kind.
		/// </summary>
		public GuidedLearningTemplateEntryKind? Kind { get; set; }

		/// <summary>
		/// The heading, if any.
		/// </summary>
		public GuidedLearningTemplateHeadingDto Heading { get; set; }

		/// <summary>
		/// The screen, if any.
		/// </summary>
		public GuidedLearningTemplateScreenDto Screen { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateEntryDto other)
		{
			return other is object &&
				Kind == other.Kind &&
				ServiceDataUtility.AreEquivalentDtos(Heading, other.Heading) &&
				ServiceDataUtility.AreEquivalentDtos(Screen, other.Screen);
		}
	}
}

using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A reference screen.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenReferenceDto : ServiceDto<GuidedLearningTemplateScreenReferenceDto>
	{
		/// <summary>
		/// Resource ID.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// Raw text, if not a reference.
		/// </summary>
		public string Raw { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateScreenReferenceDto other)
		{
			return other is object &&
				ResourceId == other.ResourceId &&
				Raw == other.Raw;
		}
	}
}

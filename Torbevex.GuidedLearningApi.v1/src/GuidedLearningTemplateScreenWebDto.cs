using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A web screen.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenWebDto : ServiceDto<GuidedLearningTemplateScreenWebDto>
	{
		/// <summary>
		/// URL.
		/// </summary>
		public string Url { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateScreenWebDto other)
		{
			return other is object &&
				Url == other.Url;
		}
	}
}

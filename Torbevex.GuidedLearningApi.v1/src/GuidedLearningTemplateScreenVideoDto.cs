using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A video screen.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenVideoDto : ServiceDto<GuidedLearningTemplateScreenVideoDto>
	{
		/// <summary>
		/// Page URL for the video.
		/// </summary>
		public string PageUrl { get; set; }

		/// <summary>
		/// The direct video URL.
		/// </summary>
		public string VideoUrl { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateScreenVideoDto other)
		{
			return other is object &&
				PageUrl == other.PageUrl &&
				VideoUrl == other.VideoUrl;
		}
	}
}

using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A screen in a Guided Learning.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenDto : ServiceDto<GuidedLearningTemplateScreenDto>
	{
		/// <summary>
		/// Title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Kind.
		/// </summary>
		public GuidedLearningTemplateScreenKind? Kind { get; set; }

		/// <summary>
		/// Category.
		/// </summary>
		public string Category { get; set; }

		/// <summary>
		/// Text range, if kind==textRange.
		/// </summary>
		public GuidedLearningTemplateScreenTextRangeDto TextRange { get; set; }

		/// <summary>
		/// Reference, if kind==reference.
		/// </summary>
		public GuidedLearningTemplateScreenReferenceDto Reference { get; set; }

		/// <summary>
		/// Video, if kind==video.
		/// </summary>
		public GuidedLearningTemplateScreenVideoDto Video { get; set; }

		/// <summary>
		/// Command, if kind==command.
		/// </summary>
		public GuidedLearningTemplateScreenCommandDto Command { get; set; }

		/// <summary>
		/// Web, if kind==web.
		/// </summary>
		public GuidedLearningTemplateScreenWebDto Web { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateScreenDto other)
		{
			return other is object &&
				Title == other.Title &&
				Kind == other.Kind &&
				Category == other.Category &&
				ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange) &&
				ServiceDataUtility.AreEquivalentDtos(Reference, other.Reference) &&
				ServiceDataUtility.AreEquivalentDtos(Video, other.Video) &&
				ServiceDataUtility.AreEquivalentDtos(Command, other.Command) &&
				ServiceDataUtility.AreEquivalentDtos(Web, other.Web);
		}
	}
}

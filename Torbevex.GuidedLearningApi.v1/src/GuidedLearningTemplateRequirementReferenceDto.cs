using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A platform-neutral reference.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementReferenceDto : ServiceDto<GuidedLearningTemplateRequirementReferenceDto>
	{
		/// <summary>
		/// Title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Reference supersets.
		/// </summary>
		public IReadOnlyList<string> ReferenceSupersets { get; set; }

		/// <summary>
		/// Language.
		/// </summary>
		public string Language { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementReferenceDto other)
		{
			return other is object &&
				Title == other.Title &&
				ServiceDataUtility.AreEquivalentFieldValues(ReferenceSupersets, other.ReferenceSupersets) &&
				Language == other.Language;
		}
	}
}

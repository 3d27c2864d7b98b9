using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A heading in a Guided Learning.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateHeadingDto : ServiceDto<GuidedLearningTemplateHeadingDto>
	{
		/// <summary>
		/// Title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Entries.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateEntryDto> Entries { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateHeadingDto other)
		{
			return other is object &&
				Title == other.Title &&
				ServiceDataUtility.AreEquivalentFieldValues(Entries, other.Entries);
		}
	}
}

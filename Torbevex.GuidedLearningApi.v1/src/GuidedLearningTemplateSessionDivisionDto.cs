using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// An session division.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateSessionDivisionDto : ServiceDto<GuidedLearningTemplateSessionDivisionDto>
	{
		/// <summary>
		/// Screen indexes.
		/// </summary>
		public IReadOnlyList<int> ScreenIndexes { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateSessionDivisionDto other)
		{
			return other is object &&
				ServiceDataUtility.AreEquivalentFieldValues(ScreenIndexes, other.ScreenIndexes);
		}
	}
}

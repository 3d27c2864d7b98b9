using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A plan session.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanSessionDto : ServiceDto<GuidedLearningPlanSessionDto>
	{
		public GuidedLearningPlanSessionDto() {}

		/// <summary>
		/// The screen index that the session starts on, if specified.
		/// </summary>
		public int? ScreenIndex { get; set; }

		/// <summary>
		/// The date for the session in the format yyyy-MM-dd.
		/// </summary>
		public string Date { get; set; }

		public override bool IsEquivalentTo(GuidedLearningPlanSessionDto other)
		{
			return other != null
				&& ScreenIndex == other.ScreenIndex
				&& Date == other.Date;
		}
	}
}

using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Daily session recurrence.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningSessionRecurrenceDailyDto : ServiceDto<GuidedLearningSessionRecurrenceDailyDto>
	{
		public GuidedLearningSessionRecurrenceDailyDto() {}

		/// <summary>
		/// The number of consecutive days that are skipped between each session.
		/// </summary>
		public int? Skip { get; set; }

		public override bool IsEquivalentTo(GuidedLearningSessionRecurrenceDailyDto other)
		{
			return other != null
				&& Skip == other.Skip;
		}
	}
}

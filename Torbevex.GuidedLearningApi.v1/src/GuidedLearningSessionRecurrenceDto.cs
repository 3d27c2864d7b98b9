using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Describes how sessions recur.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningSessionRecurrenceDto : ServiceDto<GuidedLearningSessionRecurrenceDto>
	{
		public GuidedLearningSessionRecurrenceDto() {}

		/// <summary>
		/// The kind of session recurrence.
		/// </summary>
		public GuidedLearningSessionRecurrenceKind? Kind { get; set; }

		/// <summary>
		/// The daily recurrence; only specified when `kind` is "daily".
		/// </summary>
		public GuidedLearningSessionRecurrenceDailyDto Daily { get; set; }

		/// <summary>
		/// The weekly recurrence; only specified when `kind` is "weekly".
		/// </summary>
		public GuidedLearningSessionRecurrenceWeeklyDto Weekly { get; set; }

		public override bool IsEquivalentTo(GuidedLearningSessionRecurrenceDto other)
		{
			return other != null
				&& Kind == other.Kind
				&& ServiceDataUtility.AreEquivalentDtos(Daily, other.Daily)
				&& ServiceDataUtility.AreEquivalentDtos(Weekly, other.Weekly);
		}
	}
}

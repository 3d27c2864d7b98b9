using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Weekly session recurrence.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningSessionRecurrenceWeeklyDto : ServiceDto<GuidedLearningSessionRecurrenceWeeklyDto>
	{
		public GuidedLearningSessionRecurrenceWeeklyDto() {}

		/// <summary>
		/// The number of weeks that are skipped between each session.
		/// </summary>
		public int? Skip { get; set; }

		/// <summary>
		/// The days of the week for the sessions.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateDay> Days { get; set; }

		public override bool IsEquivalentTo(GuidedLearningSessionRecurrenceWeeklyDto other)
		{
			return other != null
				&& Skip == other.Skip
				&& ServiceDataUtility.AreEquivalentFieldValues(Days, other.Days);
		}
	}
}

using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A plan's schedule.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanScheduleDto : ServiceDto<GuidedLearningPlanScheduleDto>
	{
		public GuidedLearningPlanScheduleDto() {}

		/// <summary>
		/// The recurrence of this plan's sessions.
		/// </summary>
		public GuidedLearningSessionRecurrenceDto SessionRecurrence { get; set; }

		/// <summary>
		/// The sessions for this plan.
		/// </summary>
		public IReadOnlyList<GuidedLearningPlanSessionDto> Sessions { get; set; }

		public override bool IsEquivalentTo(GuidedLearningPlanScheduleDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(SessionRecurrence, other.SessionRecurrence)
				&& ServiceDataUtility.AreEquivalentFieldValues(Sessions, other.Sessions);
		}
	}
}

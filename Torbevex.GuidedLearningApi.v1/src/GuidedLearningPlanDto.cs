using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A guided learning plan.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanDto : ServiceDto<GuidedLearningPlanDto>
	{
		public GuidedLearningPlanDto() {}

		/// <summary>
		/// The id of this plan.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The revision of this plan.
		/// </summary>
		public string Revision { get; set; }

		/// <summary>
		/// The plan's schedule, if present.
		/// </summary>
		public GuidedLearningPlanScheduleDto Schedule { get; set; }

		/// <summary>
		/// The plan's progress, if any.
		/// </summary>
		public GuidedLearningPlanProgressDto Progress { get; set; }

		public GuidedLearningTemplateDto Template { get; set; }

		public override bool IsEquivalentTo(GuidedLearningPlanDto other)
		{
			return other != null
				&& Id == other.Id
				&& Revision == other.Revision
				&& ServiceDataUtility.AreEquivalentDtos(Schedule, other.Schedule)
				&& ServiceDataUtility.AreEquivalentDtos(Progress, other.Progress)
				&& ServiceDataUtility.AreEquivalentDtos(Template, other.Template);
		}
	}
}

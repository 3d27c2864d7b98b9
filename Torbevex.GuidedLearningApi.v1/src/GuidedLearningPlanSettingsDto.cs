using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Get or set the value of individual plan settings. If a setting is not provided, the default value for that setting is used. The default values are false for all fields except `id`.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanSettingsDto : ServiceDto<GuidedLearningPlanSettingsDto>
	{
		public GuidedLearningPlanSettingsDto() {}

		public bool? IdField { get; set; }

		public bool? RevisionField { get; set; }

		public bool? ScheduleField { get; set; }

		public bool? ProgressField { get; set; }

		public GuidedLearningTemplateSettingsDto TemplateSettings { get; set; }

		public override bool IsEquivalentTo(GuidedLearningPlanSettingsDto other)
		{
			return other != null
				&& IdField == other.IdField
				&& RevisionField == other.RevisionField
				&& ScheduleField == other.ScheduleField
				&& ProgressField == other.ProgressField
				&& ServiceDataUtility.AreEquivalentDtos(TemplateSettings, other.TemplateSettings);
		}
	}
}

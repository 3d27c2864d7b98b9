using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A plan's progress.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanProgressDto : ServiceDto<GuidedLearningPlanProgressDto>
	{
		public GuidedLearningPlanProgressDto() {}

		/// <summary>
		/// The index of the user's current screen.
		/// </summary>
		public int? CurrentScreenIndex { get; set; }

		/// <summary>
		/// The indides of all screens that have been completed.
		/// </summary>
		public IReadOnlyList<int> CompletedScreens { get; set; }

		/// <summary>
		/// The total elapsed session seconds spent on the plan.
		/// </summary>
		public int? ElapsedSeconds { get; set; }

		public override bool IsEquivalentTo(GuidedLearningPlanProgressDto other)
		{
			return other != null
				&& CurrentScreenIndex == other.CurrentScreenIndex
				&& ServiceDataUtility.AreEquivalentFieldValues(CompletedScreens, other.CompletedScreens)
				&& ElapsedSeconds == other.ElapsedSeconds;
		}
	}
}

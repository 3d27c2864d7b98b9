#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanProgressDto : global::Facility.Core.ServiceDto<GuidedLearningPlanProgressDto>
	{
		public GuidedLearningPlanProgressDto()
		{
		}

		/// <summary>
		/// The completed screens on the Guided Learning plan.
		/// </summary>
		public IReadOnlyList<bool> CompletedScreens { get; set; }

		/// <summary>
		/// The current screen on the Guided Learning plan.
		/// </summary>
		public int? CurrentScreenIndex { get; set; }

		/// <summary>
		/// The elapsed schedule seconds on the Guided Learning plan.
		/// </summary>
		public int? ElapsedSeconds { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GuidedLearningPlanProgressDto? other)
		{
			return other is object &&
				ServiceDataUtility.AreEquivalentFieldValues(CompletedScreens, other.CompletedScreens) &&
				CurrentScreenIndex == other.CurrentScreenIndex &&
				ElapsedSeconds == other.ElapsedSeconds;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

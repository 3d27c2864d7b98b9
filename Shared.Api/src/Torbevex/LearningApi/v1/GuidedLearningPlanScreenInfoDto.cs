#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanScreenInfoDto : global::Facility.Core.ServiceDto<GuidedLearningPlanScreenInfoDto>
	{
		public GuidedLearningPlanScreenInfoDto()
		{
		}

		/// <summary>
		/// The title of the screen.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The cumulative screen index within the plan.
		/// </summary>
		public int? Index { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GuidedLearningPlanScreenInfoDto? other)
		{
			return other is object &&
				Title == other.Title &&
				Index == other.Index;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

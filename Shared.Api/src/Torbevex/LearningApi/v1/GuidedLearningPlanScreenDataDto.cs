#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanScreenDataDto : global::Facility.Core.ServiceDto<GuidedLearningPlanScreenDataDto>
	{
		public GuidedLearningPlanScreenDataDto()
		{
		}

		/// <summary>
		/// The category of the screen.
		/// </summary>
		public string Category { get; set; }

		/// <summary>
		/// The kind of screen.
		/// </summary>
		public GuidedLearningPlanScreenKind? Kind { get; set; }

		/// <summary>
		/// The resource identifier.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// The saved text range.
		/// </summary>
		public string SavedTextRange { get; set; }

		/// <summary>
		/// The video page URI.
		/// </summary>
		public string VideoPageUri { get; set; }

		/// <summary>
		/// A video URI the client can consume.
		/// </summary>
		public string VideoUri { get; set; }

		/// <summary>
		/// A command URI.
		/// </summary>
		public string CommandUri { get; set; }

		/// <summary>
		/// A web URI for the screen.
		/// </summary>
		public string WebUri { get; set; }

		/// <summary>
		/// Indicates that the client can load the screen.
		/// </summary>
		public bool? IsLoadable { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GuidedLearningPlanScreenDataDto? other)
		{
			return other is object &&
				Category == other.Category &&
				Kind == other.Kind &&
				ResourceId == other.ResourceId &&
				SavedTextRange == other.SavedTextRange &&
				VideoPageUri == other.VideoPageUri &&
				VideoUri == other.VideoUri &&
				CommandUri == other.CommandUri &&
				WebUri == other.WebUri &&
				IsLoadable == other.IsLoadable;
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

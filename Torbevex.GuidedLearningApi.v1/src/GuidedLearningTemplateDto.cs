using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// The metadata for a template for a Guided Learning.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateDto : ServiceDto<GuidedLearningTemplateDto>
	{
		/// <summary>
		/// Token.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// Unique identifier for a version.
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Resource ID.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// Title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Description.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Thumbnail image URL.
		/// </summary>
		public string ThumbnailImageUrl { get; set; }

		/// <summary>
		/// Kind.
		/// </summary>
		public GuidedLearningTemplateKind? Kind { get; set; }

		/// <summary>
		/// Language.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// Associated resource IDs.
		/// </summary>
		public IReadOnlyList<string> AssociatedResourceIds { get; set; }

		/// <summary>
		/// Authors.
		/// </summary>
		public IReadOnlyList<string> Authors { get; set; }

		/// <summary>
		/// Level.
		/// </summary>
		public GuidedLearningTemplateLevel? Level { get; set; }

		/// <summary>
		/// Average session minutes.
		/// </summary>
		public int? AverageSessionMinutes { get; set; }

		/// <summary>
		/// References.
		/// </summary>
		public IReadOnlyList<string> References { get; set; }

		/// <summary>
		/// Session recurrence.
		/// </summary>
		public GuidedLearningSessionRecurrenceDto SessionRecurrence { get; set; }

		/// <summary>
		/// Session divisions.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateSessionDivisionDto> SessionDivisions { get; set; }

		/// <summary>
		/// Entries.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateEntryDto> Entries { get; set; }

		/// <summary>
		/// True if recommended.
		/// </summary>
		public bool? IsRecommended { get; set; }

		/// <summary>
		/// Requirements.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateRequirementDto> Requirements { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateDto other)
		{
			return other is object &&
				Token == other.Token &&
				Version == other.Version &&
				ResourceId == other.ResourceId &&
				Title == other.Title &&
				Description == other.Description &&
				ThumbnailImageUrl == other.ThumbnailImageUrl &&
				Kind == other.Kind &&
				Language == other.Language &&
				ServiceDataUtility.AreEquivalentFieldValues(AssociatedResourceIds, other.AssociatedResourceIds) &&
				ServiceDataUtility.AreEquivalentFieldValues(Authors, other.Authors) &&
				Level == other.Level &&
				AverageSessionMinutes == other.AverageSessionMinutes &&
				ServiceDataUtility.AreEquivalentFieldValues(References, other.References) &&
				ServiceDataUtility.AreEquivalentDtos(SessionRecurrence, other.SessionRecurrence) &&
				ServiceDataUtility.AreEquivalentFieldValues(SessionDivisions, other.SessionDivisions) &&
				ServiceDataUtility.AreEquivalentFieldValues(Entries, other.Entries) &&
				IsRecommended == other.IsRecommended &&
				ServiceDataUtility.AreEquivalentFieldValues(Requirements, other.Requirements);
		}
	}
}

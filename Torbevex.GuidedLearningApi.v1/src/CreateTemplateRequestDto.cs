using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Create a new template.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class CreateTemplateRequestDto : ServiceDto<CreateTemplateRequestDto>
	{
		public CreateTemplateRequestDto() {}

		/// <summary>
		/// The token used in plans to reference this template.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// The resource id of the template's initial resource.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// The template's title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// A description of the template.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The URL of a thumbnail image for the template.
		/// </summary>
		public string ThumbnailImageUrl { get; set; }

		/// <summary>
		/// Indicates whether a template represents a book or a post.
		/// </summary>
		public GuidedLearningTemplateKind? Kind { get; set; }

		/// <summary>
		/// The language of the template represented using a CLDR language ID. See the Common Locale Data Repository (<a href="http://cldr.unicode.org/)">http://cldr.unicode.org/)</a> for further details.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// The ids of any resources associated with this resource.
		/// </summary>
		public IReadOnlyList<string> AssociatedResourceIds { get; set; }

		/// <summary>
		/// The names of the authors of this template.
		/// </summary>
		public IReadOnlyList<string> Authors { get; set; }

		/// <summary>
		/// Indicates the template's level.
		/// </summary>
		public GuidedLearningTemplateLevel? Level { get; set; }

		/// <summary>
		/// The average time, in minutes, a user will spend "in" a session.
		/// </summary>
		public int? AverageSessionMinutes { get; set; }

		/// <summary>
		/// The ids of any resources cited or explicitly referenced by this template (e.g. citing a verse, a dictionary entry).
		/// </summary>
		public IReadOnlyList<string> References { get; set; }

		/// <summary>
		/// The recurrence of this template's sessions, if present.
		/// </summary>
		public GuidedLearningSessionRecurrenceDto SessionRecurrence { get; set; }

		/// <summary>
		/// This template's session descriptions, if present. If not present, a plan based on this template will divide this template into roughly equal-sized divisions for each session.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateSessionDivisionDto> SessionDivisions { get; set; }

		/// <summary>
		/// Template entries.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateEntryDto> Entries { get; set; }

		/// <summary>
		/// The app families for which this template is recommended.
		/// </summary>
		public IReadOnlyList<GuidedLearningAppFamily> RecommendedForAppFamilies { get; set; }

		/// <summary>
		/// The app families for which this template should be hidden.
		/// </summary>
		public IReadOnlyList<GuidedLearningAppFamily> HiddenForAppFamilies { get; set; }

		/// <summary>
		/// Any requirements for this template.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateRequirementDto> Requirements { get; set; }

		public override bool IsEquivalentTo(CreateTemplateRequestDto other)
		{
			return other != null
				&& Token == other.Token
				&& ResourceId == other.ResourceId
				&& Title == other.Title
				&& Description == other.Description
				&& ThumbnailImageUrl == other.ThumbnailImageUrl
				&& Kind == other.Kind
				&& Language == other.Language
				&& ServiceDataUtility.AreEquivalentFieldValues(AssociatedResourceIds, other.AssociatedResourceIds)
				&& ServiceDataUtility.AreEquivalentFieldValues(Authors, other.Authors)
				&& Level == other.Level
				&& AverageSessionMinutes == other.AverageSessionMinutes
				&& ServiceDataUtility.AreEquivalentFieldValues(References, other.References)
				&& ServiceDataUtility.AreEquivalentDtos(SessionRecurrence, other.SessionRecurrence)
				&& ServiceDataUtility.AreEquivalentFieldValues(SessionDivisions, other.SessionDivisions)
				&& ServiceDataUtility.AreEquivalentFieldValues(Entries, other.Entries)
				&& ServiceDataUtility.AreEquivalentFieldValues(RecommendedForAppFamilies, other.RecommendedForAppFamilies)
				&& ServiceDataUtility.AreEquivalentFieldValues(HiddenForAppFamilies, other.HiddenForAppFamilies)
				&& ServiceDataUtility.AreEquivalentFieldValues(Requirements, other.Requirements);
		}
	}
}

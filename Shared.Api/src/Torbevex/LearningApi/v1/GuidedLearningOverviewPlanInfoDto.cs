#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningOverviewPlanInfoDto : global::Facility.Core.ServiceDto<GuidedLearningOverviewPlanInfoDto>
	{
		public GuidedLearningOverviewPlanInfoDto()
		{
		}

		/// <summary>
		/// The kind of object being represented by this DTO (must be CompletedPlan, StartedPlan, or Template).
		/// </summary>
		public GuidedLearningOverviewPlanInfoKind? Kind { get; set; }

		/// <summary>
		/// The link to the plan, set for CompletedPlan and StartedPlan but not Template.
		/// </summary>
		public string PlanId { get; set; }

		/// <summary>
		/// The link to the template, set for StartedPlan and Template but not CompletedPlan.
		/// </summary>
		public string TemplateToken { get; set; }

		/// <summary>
		/// The last modified date. Only set for CompletedPlan and StartedPlan but not Template.
		/// </summary>
		public string LastModified { get; set; }

		/// <summary>
		/// Indicates that the template is recommended. Only set for Template. (False or null if not recommended).
		/// </summary>
		public bool? IsRecommended { get; set; }

		/// <summary>
		/// Indicates that requirements (e.g. a certain Bible resource) are missing and the template cannot be started. Only set for Template.
		/// </summary>
		public bool? IsMissingSomeRequirements { get; set; }

		/// <summary>
		/// Indicates that all requirements (e.g. a certain Bible resource) are missing and the template cannot be started. Only set for Template.
		/// </summary>
		public bool? IsMissingAllRequirements { get; set; }

		/// <summary>
		/// A thumbnail for the template, as an alternative to ThumbnailImageUrl. Only set for Template.
		/// </summary>
		public GuidedLearningThumbnailImageDataDto ThumbnailImage { get; set; }

		/// <summary>
		/// A thumbnail URL string for the template. Only set for Template.
		/// </summary>
		public string ThumbnailImageUrl { get; set; }

		/// <summary>
		/// The language of the template.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// The title of the plan.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// A value to use when sorting or grouping plans by title.
		/// </summary>
		public string SortTitle { get; set; }

		/// <summary>
		/// Provides a summary of the resources required by this template.
		/// </summary>
		public IReadOnlyList<string> References { get; set; }

		/// <summary>
		/// The authors.
		/// </summary>
		public IReadOnlyList<string> Authors { get; set; }

		/// <summary>
		/// The number of sessions in the plan.
		/// </summary>
		public long? DefaultSessionsCount { get; set; }

		/// <summary>
		/// The number of minutes that an average session takes.
		/// </summary>
		public long? AverageSessionMinutes { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GuidedLearningOverviewPlanInfoDto? other)
		{
			return other is object &&
				Kind == other.Kind &&
				PlanId == other.PlanId &&
				TemplateToken == other.TemplateToken &&
				LastModified == other.LastModified &&
				IsRecommended == other.IsRecommended &&
				IsMissingSomeRequirements == other.IsMissingSomeRequirements &&
				IsMissingAllRequirements == other.IsMissingAllRequirements &&
				ServiceDataUtility.AreEquivalentDtos(ThumbnailImage, other.ThumbnailImage) &&
				ThumbnailImageUrl == other.ThumbnailImageUrl &&
				Language == other.Language &&
				Title == other.Title &&
				SortTitle == other.SortTitle &&
				ServiceDataUtility.AreEquivalentFieldValues(References, other.References) &&
				ServiceDataUtility.AreEquivalentFieldValues(Authors, other.Authors) &&
				DefaultSessionsCount == other.DefaultSessionsCount &&
				AverageSessionMinutes == other.AverageSessionMinutes;
		}
	}

	[global::Newtonsoft.Json.JsonConverter(typeof(GuidedLearningOverviewPlanInfoKindJsonConverter))]
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public struct GuidedLearningOverviewPlanInfoKind : global::System.IEquatable<GuidedLearningOverviewPlanInfoKind>
	{
		/// <summary>
		/// The value is None.
		/// </summary>
		public static readonly GuidedLearningOverviewPlanInfoKind None = new GuidedLearningOverviewPlanInfoKind("None");

		/// <summary>
		/// The value is CompletedPlan.
		/// </summary>
		public static readonly GuidedLearningOverviewPlanInfoKind CompletedPlan = new GuidedLearningOverviewPlanInfoKind("CompletedPlan");

		/// <summary>
		/// The value is StartedPlan.
		/// </summary>
		public static readonly GuidedLearningOverviewPlanInfoKind StartedPlan = new GuidedLearningOverviewPlanInfoKind("StartedPlan");

		/// <summary>
		/// The value is Template.
		/// </summary>
		public static readonly GuidedLearningOverviewPlanInfoKind Template = new GuidedLearningOverviewPlanInfoKind("Template");

		/// <summary>
		/// Defines a new value.
		/// </summary>
		public GuidedLearningOverviewPlanInfoKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public bool Equals(GuidedLearningOverviewPlanInfoKind other) =>
			global::System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public override bool Equals(object obj) =>
			obj is GuidedLearningOverviewPlanInfoKind && Equals((GuidedLearningOverviewPlanInfoKind) obj);

		/// <summary>
		/// Implements a hash code for the value.
		/// </summary>
		public override int GetHashCode() => global::System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public static bool operator ==(GuidedLearningOverviewPlanInfoKind left, GuidedLearningOverviewPlanInfoKind right) => left.Equals(right);

		/// <summary>
		/// Implements inequality between two values.
		/// </summary>
		public static bool operator !=(GuidedLearningOverviewPlanInfoKind left, GuidedLearningOverviewPlanInfoKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if the value is a known value.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns all known values.
		/// </summary>
		public static IReadOnlyList<GuidedLearningOverviewPlanInfoKind> GetValues() => s_values;

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<GuidedLearningOverviewPlanInfoKind> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<GuidedLearningOverviewPlanInfoKind>(new[] { None, CompletedPlan, StartedPlan, Template });

		private readonly string m_value;

		public sealed class GuidedLearningOverviewPlanInfoKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningOverviewPlanInfoKind>
		{
			protected override GuidedLearningOverviewPlanInfoKind CreateCore(string value) =>
				new GuidedLearningOverviewPlanInfoKind(value);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members

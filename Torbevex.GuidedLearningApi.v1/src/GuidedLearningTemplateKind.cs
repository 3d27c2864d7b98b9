using System;
using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Kind of Guided Learning.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(GuidedLearningTemplateKindJsonConverter))]
	public partial struct GuidedLearningTemplateKind : IEquatable<GuidedLearningTemplateKind>
	{
		/// <summary>
		/// Topical.
		/// </summary>
		public static readonly GuidedLearningTemplateKind Topical = new GuidedLearningTemplateKind("topical");

		/// <summary>
		/// Bible reading plan.
		/// </summary>
		public static readonly GuidedLearningTemplateKind BibleReadingPlan = new GuidedLearningTemplateKind("bibleReadingPlan");

		/// <summary>
		/// Devotional.
		/// </summary>
		public static readonly GuidedLearningTemplateKind Devotional = new GuidedLearningTemplateKind("devotional");

		/// <summary>
		/// Courseware.
		/// </summary>
		public static readonly GuidedLearningTemplateKind Courseware = new GuidedLearningTemplateKind("courseware");

		/// <summary>
		/// Book reading plan.
		/// </summary>
		public static readonly GuidedLearningTemplateKind BookReadingPlan = new GuidedLearningTemplateKind("bookReadingPlan");

		/// <summary>
		/// Training.
		/// </summary>
		public static readonly GuidedLearningTemplateKind Training = new GuidedLearningTemplateKind("training");

		/// <summary>
		/// Constructs a <see cref="GuidedLearningTemplateKind"/> with the specified value.
		/// </summary>
		public GuidedLearningTemplateKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of this <see cref="GuidedLearningTemplateKind"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateKind"/> instances are equal.
		/// </summary>
		public bool Equals(GuidedLearningTemplateKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether this instance and the specified object are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuidedLearningTemplateKind && Equals((GuidedLearningTemplateKind) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateKind"/> instances are equal.
		/// </summary>
		public static bool operator ==(GuidedLearningTemplateKind left, GuidedLearningTemplateKind right) => left.Equals(right);

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateKind"/> instances are not equal.
		/// </summary>
		public static bool operator !=(GuidedLearningTemplateKind left, GuidedLearningTemplateKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if equal to one of the defined values.
		/// </summary>
		public bool IsDefined() => Equals(Topical) || Equals(BibleReadingPlan) || Equals(Devotional) || Equals(Courseware) || Equals(BookReadingPlan) || Equals(Training);

		private readonly string m_value;

		/// <summary>
		/// Converter for handling JSON serialization.
		/// </summary>
		public sealed class GuidedLearningTemplateKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningTemplateKind>
		{
			/// <inheritdoc/>
			protected override GuidedLearningTemplateKind CreateCore(string value) => new GuidedLearningTemplateKind(value);
		}
	}
}

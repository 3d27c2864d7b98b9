using System;
using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Requirement kind.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(GuidedLearningTemplateRequirementKindJsonConverter))]
	public partial struct GuidedLearningTemplateRequirementKind : IEquatable<GuidedLearningTemplateRequirementKind>
	{
		/// <summary>
		/// Internet.
		/// </summary>
		public static readonly GuidedLearningTemplateRequirementKind Internet = new GuidedLearningTemplateRequirementKind("internet");

		/// <summary>
		/// Command.
		/// </summary>
		public static readonly GuidedLearningTemplateRequirementKind Command = new GuidedLearningTemplateRequirementKind("command");

		/// <summary>
		/// Reference.
		/// </summary>
		public static readonly GuidedLearningTemplateRequirementKind Reference = new GuidedLearningTemplateRequirementKind("reference");

		/// <summary>
		/// Resource.
		/// </summary>
		public static readonly GuidedLearningTemplateRequirementKind Resource = new GuidedLearningTemplateRequirementKind("resource");

		/// <summary>
		/// Constructs a <see cref="GuidedLearningTemplateRequirementKind"/> with the specified value.
		/// </summary>
		public GuidedLearningTemplateRequirementKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of this <see cref="GuidedLearningTemplateRequirementKind"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateRequirementKind"/> instances are equal.
		/// </summary>
		public bool Equals(GuidedLearningTemplateRequirementKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether this instance and the specified object are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuidedLearningTemplateRequirementKind && Equals((GuidedLearningTemplateRequirementKind) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateRequirementKind"/> instances are equal.
		/// </summary>
		public static bool operator ==(GuidedLearningTemplateRequirementKind left, GuidedLearningTemplateRequirementKind right) => left.Equals(right);

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateRequirementKind"/> instances are not equal.
		/// </summary>
		public static bool operator !=(GuidedLearningTemplateRequirementKind left, GuidedLearningTemplateRequirementKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if equal to one of the defined values.
		/// </summary>
		public bool IsDefined() => Equals(Internet) || Equals(Command) || Equals(Reference) || Equals(Resource);

		private readonly string m_value;

		/// <summary>
		/// Converter for handling JSON serialization.
		/// </summary>
		public sealed class GuidedLearningTemplateRequirementKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningTemplateRequirementKind>
		{
			/// <inheritdoc/>
			protected override GuidedLearningTemplateRequirementKind CreateCore(string value) => new GuidedLearningTemplateRequirementKind(value);
		}
	}
}

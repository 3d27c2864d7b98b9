using System;
using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Level.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(GuidedLearningTemplateLevelJsonConverter))]
	public partial struct GuidedLearningTemplateLevel : IEquatable<GuidedLearningTemplateLevel>
	{
		/// <summary>
		/// Beginner.
		/// </summary>
		public static readonly GuidedLearningTemplateLevel Beginner = new GuidedLearningTemplateLevel("beginner");

		/// <summary>
		/// Intermediate.
		/// </summary>
		public static readonly GuidedLearningTemplateLevel Intermediate = new GuidedLearningTemplateLevel("intermediate");

		/// <summary>
		/// Advanced.
		/// </summary>
		public static readonly GuidedLearningTemplateLevel Advanced = new GuidedLearningTemplateLevel("advanced");

		/// <summary>
		/// Constructs a <see cref="GuidedLearningTemplateLevel"/> with the specified value.
		/// </summary>
		public GuidedLearningTemplateLevel(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of this <see cref="GuidedLearningTemplateLevel"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateLevel"/> instances are equal.
		/// </summary>
		public bool Equals(GuidedLearningTemplateLevel other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether this instance and the specified object are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuidedLearningTemplateLevel && Equals((GuidedLearningTemplateLevel) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateLevel"/> instances are equal.
		/// </summary>
		public static bool operator ==(GuidedLearningTemplateLevel left, GuidedLearningTemplateLevel right) => left.Equals(right);

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateLevel"/> instances are not equal.
		/// </summary>
		public static bool operator !=(GuidedLearningTemplateLevel left, GuidedLearningTemplateLevel right) => !left.Equals(right);

		/// <summary>
		/// Returns true if equal to one of the defined values.
		/// </summary>
		public bool IsDefined() => Equals(Beginner) || Equals(Intermediate) || Equals(Advanced);

		private readonly string m_value;

		/// <summary>
		/// Converter for handling JSON serialization.
		/// </summary>
		public sealed class GuidedLearningTemplateLevelJsonConverter : ServiceEnumJsonConverter<GuidedLearningTemplateLevel>
		{
			/// <inheritdoc/>
			protected override GuidedLearningTemplateLevel CreateCore(string value) => new GuidedLearningTemplateLevel(value);
		}
	}
}

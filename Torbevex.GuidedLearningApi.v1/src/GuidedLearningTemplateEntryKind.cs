using System;
using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Entry kind.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(GuidedLearningTemplateEntryKindJsonConverter))]
	public partial struct GuidedLearningTemplateEntryKind : IEquatable<GuidedLearningTemplateEntryKind>
	{
		/// <summary>
		/// Heading.
		/// </summary>
		public static readonly GuidedLearningTemplateEntryKind Heading = new GuidedLearningTemplateEntryKind("heading");

		/// <summary>
		/// Screen.
		/// </summary>
		public static readonly GuidedLearningTemplateEntryKind Screen = new GuidedLearningTemplateEntryKind("screen");

		/// <summary>
		/// Constructs a <see cref="GuidedLearningTemplateEntryKind"/> with the specified value.
		/// </summary>
		public GuidedLearningTemplateEntryKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of this <see cref="GuidedLearningTemplateEntryKind"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateEntryKind"/> instances are equal.
		/// </summary>
		public bool Equals(GuidedLearningTemplateEntryKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether this instance and the specified object are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuidedLearningTemplateEntryKind && Equals((GuidedLearningTemplateEntryKind) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateEntryKind"/> instances are equal.
		/// </summary>
		public static bool operator ==(GuidedLearningTemplateEntryKind left, GuidedLearningTemplateEntryKind right) => left.Equals(right);

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateEntryKind"/> instances are not equal.
		/// </summary>
		public static bool operator !=(GuidedLearningTemplateEntryKind left, GuidedLearningTemplateEntryKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if equal to one of the defined values.
		/// </summary>
		public bool IsDefined() => Equals(Heading) || Equals(Screen);

		private readonly string m_value;

		/// <summary>
		/// Converter for handling JSON serialization.
		/// </summary>
		public sealed class GuidedLearningTemplateEntryKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningTemplateEntryKind>
		{
			/// <inheritdoc/>
			protected override GuidedLearningTemplateEntryKind CreateCore(string value) => new GuidedLearningTemplateEntryKind(value);
		}
	}
}

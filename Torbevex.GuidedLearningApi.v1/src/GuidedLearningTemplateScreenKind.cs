using System;
using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Screen kind.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(GuidedLearningTemplateScreenKindJsonConverter))]
	public partial struct GuidedLearningTemplateScreenKind : IEquatable<GuidedLearningTemplateScreenKind>
	{
		/// <summary>
		/// Text range.
		/// </summary>
		public static readonly GuidedLearningTemplateScreenKind TextRange = new GuidedLearningTemplateScreenKind("textRange");

		/// <summary>
		/// Reference.
		/// </summary>
		public static readonly GuidedLearningTemplateScreenKind Reference = new GuidedLearningTemplateScreenKind("reference");

		/// <summary>
		/// Video.
		/// </summary>
		public static readonly GuidedLearningTemplateScreenKind Video = new GuidedLearningTemplateScreenKind("video");

		/// <summary>
		/// Command.
		/// </summary>
		public static readonly GuidedLearningTemplateScreenKind Command = new GuidedLearningTemplateScreenKind("command");

		/// <summary>
		/// Web.
		/// </summary>
		public static readonly GuidedLearningTemplateScreenKind Web = new GuidedLearningTemplateScreenKind("web");

		/// <summary>
		/// Constructs a <see cref="GuidedLearningTemplateScreenKind"/> with the specified value.
		/// </summary>
		public GuidedLearningTemplateScreenKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of this <see cref="GuidedLearningTemplateScreenKind"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateScreenKind"/> instances are equal.
		/// </summary>
		public bool Equals(GuidedLearningTemplateScreenKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether this instance and the specified object are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuidedLearningTemplateScreenKind && Equals((GuidedLearningTemplateScreenKind) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateScreenKind"/> instances are equal.
		/// </summary>
		public static bool operator ==(GuidedLearningTemplateScreenKind left, GuidedLearningTemplateScreenKind right) => left.Equals(right);

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateScreenKind"/> instances are not equal.
		/// </summary>
		public static bool operator !=(GuidedLearningTemplateScreenKind left, GuidedLearningTemplateScreenKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if equal to one of the defined values.
		/// </summary>
		public bool IsDefined() => Equals(TextRange) || Equals(Reference) || Equals(Video) || Equals(Command) || Equals(Web);

		private readonly string m_value;

		/// <summary>
		/// Converter for handling JSON serialization.
		/// </summary>
		public sealed class GuidedLearningTemplateScreenKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningTemplateScreenKind>
		{
			/// <inheritdoc/>
			protected override GuidedLearningTemplateScreenKind CreateCore(string value) => new GuidedLearningTemplateScreenKind(value);
		}
	}
}

using System;
using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Day.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(GuidedLearningTemplateDayJsonConverter))]
	public partial struct GuidedLearningTemplateDay : IEquatable<GuidedLearningTemplateDay>
	{
		/// <summary>
		/// Sunday.
		/// </summary>
		public static readonly GuidedLearningTemplateDay Sunday = new GuidedLearningTemplateDay("sunday");

		/// <summary>
		/// Monday.
		/// </summary>
		public static readonly GuidedLearningTemplateDay Monday = new GuidedLearningTemplateDay("monday");

		/// <summary>
		/// Tuesday.
		/// </summary>
		public static readonly GuidedLearningTemplateDay Tuesday = new GuidedLearningTemplateDay("tuesday");

		/// <summary>
		/// Wednesday.
		/// </summary>
		public static readonly GuidedLearningTemplateDay Wednesday = new GuidedLearningTemplateDay("wednesday");

		/// <summary>
		/// Thursday.
		/// </summary>
		public static readonly GuidedLearningTemplateDay Thursday = new GuidedLearningTemplateDay("thursday");

		/// <summary>
		/// Friday.
		/// </summary>
		public static readonly GuidedLearningTemplateDay Friday = new GuidedLearningTemplateDay("friday");

		/// <summary>
		/// Saturday.
		/// </summary>
		public static readonly GuidedLearningTemplateDay Saturday = new GuidedLearningTemplateDay("saturday");

		/// <summary>
		/// Constructs a <see cref="GuidedLearningTemplateDay"/> with the specified value.
		/// </summary>
		public GuidedLearningTemplateDay(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation of this <see cref="GuidedLearningTemplateDay"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateDay"/> instances are equal.
		/// </summary>
		public bool Equals(GuidedLearningTemplateDay other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether this instance and the specified object are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuidedLearningTemplateDay && Equals((GuidedLearningTemplateDay) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateDay"/> instances are equal.
		/// </summary>
		public static bool operator ==(GuidedLearningTemplateDay left, GuidedLearningTemplateDay right) => left.Equals(right);

		/// <summary>
		/// Determines whether two <see cref="GuidedLearningTemplateDay"/> instances are not equal.
		/// </summary>
		public static bool operator !=(GuidedLearningTemplateDay left, GuidedLearningTemplateDay right) => !left.Equals(right);

		/// <summary>
		/// Returns true if equal to one of the defined values.
		/// </summary>
		public bool IsDefined() => Equals(Sunday) || Equals(Monday) || Equals(Tuesday) || Equals(Wednesday) || Equals(Thursday) || Equals(Friday) || Equals(Saturday);

		private readonly string m_value;

		/// <summary>
		/// Converter for handling JSON serialization.
		/// </summary>
		public sealed class GuidedLearningTemplateDayJsonConverter : ServiceEnumJsonConverter<GuidedLearningTemplateDay>
		{
			/// <inheritdoc/>
			protected override GuidedLearningTemplateDay CreateCore(string value) => new GuidedLearningTemplateDay(value);
		}
	}
}

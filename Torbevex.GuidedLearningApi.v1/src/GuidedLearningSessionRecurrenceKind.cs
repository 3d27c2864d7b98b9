using System;
using System.CodeDom.Compiler;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// The kind of session recurrence.
	/// </summary>
	[JsonConverter(typeof(GuidedLearningSessionRecurrenceKindJsonConverter))]
	[GeneratedCode("fsdgencsharp", "")]
	public struct GuidedLearningSessionRecurrenceKind : IEquatable<GuidedLearningSessionRecurrenceKind>
	{
		/// <summary>
		/// Sessions happen on consecutive days.
		/// </summary>
		public static readonly GuidedLearningSessionRecurrenceKind Daily = new GuidedLearningSessionRecurrenceKind("daily");

		/// <summary>
		/// Sessions happen on days of the week.
		/// </summary>
		public static readonly GuidedLearningSessionRecurrenceKind Weekly = new GuidedLearningSessionRecurrenceKind("weekly");


		public GuidedLearningSessionRecurrenceKind(string value)
		{
			m_value = value;
		}

		public override string ToString()
		{
			return m_value ?? "";
		}

		public bool Equals(GuidedLearningSessionRecurrenceKind other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			return obj is GuidedLearningSessionRecurrenceKind && Equals((GuidedLearningSessionRecurrenceKind) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		public static bool operator ==(GuidedLearningSessionRecurrenceKind left, GuidedLearningSessionRecurrenceKind right) => left.Equals(right);
		public static bool operator !=(GuidedLearningSessionRecurrenceKind left, GuidedLearningSessionRecurrenceKind right) => !left.Equals(right);

		public bool IsDefined()
		{
			return Equals(Daily)
				|| Equals(Weekly);
		}

		public sealed class GuidedLearningSessionRecurrenceKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningSessionRecurrenceKind>
		{
			protected override GuidedLearningSessionRecurrenceKind CreateCore(string value) => new GuidedLearningSessionRecurrenceKind(value);
		}

		private readonly string m_value;
	}
}

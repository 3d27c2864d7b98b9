using System;
using System.CodeDom.Compiler;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// An app family.
	/// </summary>
	[JsonConverter(typeof(GuidedLearningAppFamilyJsonConverter))]
	[GeneratedCode("fsdgencsharp", "")]
	public struct GuidedLearningAppFamily : IEquatable<GuidedLearningAppFamily>
	{
		public static readonly GuidedLearningAppFamily Lorvinix = new GuidedLearningAppFamily("lorvinix");

		public static readonly GuidedLearningAppFamily Verbum = new GuidedLearningAppFamily("verbum");

		public static readonly GuidedLearningAppFamily Noet = new GuidedLearningAppFamily("noet");


		public GuidedLearningAppFamily(string value)
		{
			m_value = value;
		}

		public override string ToString()
		{
			return m_value ?? "";
		}

		public bool Equals(GuidedLearningAppFamily other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			return obj is GuidedLearningAppFamily && Equals((GuidedLearningAppFamily) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		public static bool operator ==(GuidedLearningAppFamily left, GuidedLearningAppFamily right) => left.Equals(right);
		public static bool operator !=(GuidedLearningAppFamily left, GuidedLearningAppFamily right) => !left.Equals(right);

		public bool IsDefined()
		{
			return Equals(Lorvinix)
				|| Equals(Verbum)
				|| Equals(Noet);
		}

		public sealed class GuidedLearningAppFamilyJsonConverter : ServiceEnumJsonConverter<GuidedLearningAppFamily>
		{
			protected override GuidedLearningAppFamily CreateCore(string value) => new GuidedLearningAppFamily(value);
		}

		private readonly string m_value;
	}
}

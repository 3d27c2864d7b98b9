namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Provides features of data types that may be requested.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[global::Newtonsoft.Json.JsonConverter(typeof(DataTypeTraitJsonConverter))]
	public struct DataTypeTrait : global::System.IEquatable<DataTypeTrait>
	{
		/// <summary>
		/// Not equivalent to any other trait.
		/// </summary>
		public static readonly DataTypeTrait Generic = new DataTypeTrait("generic");
		/// <summary>
		/// Not suggestable, or included in "allMain" settings.
		/// </summary>
		public static readonly DataTypeTrait Hidden = new DataTypeTrait("hidden");
		/// <summary>
		/// Organized by verse.
		/// </summary>
		public static readonly DataTypeTrait Versified = new DataTypeTrait("versified");
		/// <summary>
		/// Can be passed to "parseRefs".
		/// </summary>
		public static readonly DataTypeTrait CanParse = new DataTypeTrait("canParse");
		/// <summary>
		/// Can be passed to "compareRefs".
		/// </summary>
		public static readonly DataTypeTrait Ranged = new DataTypeTrait("ranged");
		/// <summary>
		/// A common Bible reference.
		/// </summary>
		public static readonly DataTypeTrait Bible = new DataTypeTrait("bible");
		/// <summary>
		/// Currently just "scripture.morph".
		/// </summary>
		public static readonly DataTypeTrait Morph = new DataTypeTrait("morph");
		/// <summary>
		/// A human-readable description of the reference.
		/// </summary>
		public static readonly DataTypeTrait String = new DataTypeTrait("string");
		/// <summary>
		/// Can be passed to "scanRefs".
		/// </summary>
		public static readonly DataTypeTrait CanDetect = new DataTypeTrait("canDetect");

		/// <summary>
		/// Holds the raw wire string; a default-constructed struct leaves it null, and ToString
		/// maps that to an empty string so equality and hashing never see null. Comparison is
		/// ordinal and ignores case, so "CanParse" equals "canParse" and both hash alike. Any
		/// string is accepted, including ones outside the constants above; IsDefined is the only
		/// check against the known set, and a value read from JSON keeps its spelling as received.
		/// </summary>
		private readonly string m_value;

		/// <summary>
		/// Creates a <see cref="global::Torbevex.DataTypesApi.v1.DataTypeTrait"/> from the specified value.
		/// </summary>
		public DataTypeTrait(string value) => m_value = value;

		/// <summary>
		/// Returns the value of this <see cref="global::Torbevex.DataTypesApi.v1.DataTypeTrait"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns <c>true</c> if this object is equivalent to the other object.
		/// </summary>
		public bool Equals(DataTypeTrait other) => global::System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns <c>true</c> if this object is equivalent to the other object.
		/// </summary>
		public override bool Equals(object obj) => obj is DataTypeTrait && Equals((DataTypeTrait) obj);

		/// <summary>
		/// Returns the hash code for this object.
		/// </summary>
		public override int GetHashCode() => global::System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns <c>true</c> if the two objects are equivalent.
		/// </summary>
		public static bool operator ==(DataTypeTrait left, DataTypeTrait right) => left.Equals(right);

		/// <summary>
		/// Returns <c>true</c> if the two objects are not equivalent.
		/// </summary>
		public static bool operator !=(DataTypeTrait left, DataTypeTrait right) => !left.Equals(right);

		/// <summary>
		/// Returns <c>true</c> if this value is one of the defined constant values.
		/// </summary>
		public bool IsDefined() => Equals(Generic) || Equals(Hidden) || Equals(Versified) || Equals(CanParse) || Equals(Ranged) || Equals(Bible) || Equals(Morph) || Equals(String) || Equals(CanDetect);

		/// <summary>
		/// JSON converter for ServiceEnum.
		/// </summary>
		public sealed class DataTypeTraitJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<DataTypeTrait>
		{
			/// <summary>Creates a value from a string.</summary>
			protected override DataTypeTrait CreateCore(string value) => new DataTypeTrait(value);
		}
	}
}

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The kind of parsing to use.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[global::Newtonsoft.Json.JsonConverter(typeof(ParseReferencesKindJsonConverter))]
	public struct ParseReferencesKind : global::System.IEquatable<ParseReferencesKind>
	{
		/// <summary>
		/// Parse a single, standalone reference without any extra characters around it.
		/// </summary>
		public static readonly ParseReferencesKind Single = new ParseReferencesKind("single");
		/// <summary>
		/// Parse a semicolon-delimited string of complete references.
		/// </summary>
		public static readonly ParseReferencesKind Multiple = new ParseReferencesKind("multiple");
		/// <summary>
		/// Parse a human-written, standalone reference without any punctuation or extra characters around it.
		/// </summary>
		public static readonly ParseReferencesKind Detect = new ParseReferencesKind("detect");
		/// <summary>
		/// Parse one or more human-written references in a larger block of text.
		/// </summary>
		public static readonly ParseReferencesKind Scan = new ParseReferencesKind("scan");

		/// <summary>
		/// Holds the kind name; a default value is null and ToString turns it into an empty string,
		/// which matches none of the four constants, so IsDefined returns false for it. Comparison
		/// ignores case, so "SCAN" equals Scan. A value read from JSON may be any string; callers
		/// must check IsDefined before relying on it being one of the four kinds.
		/// </summary>
		private readonly string m_value;

		/// <summary>
		/// Creates a <see cref="global::Torbevex.DataTypesApi.v1.ParseReferencesKind"/> from the specified value.
		/// </summary>
		public ParseReferencesKind(string value) => m_value = value;

		/// <summary>
		/// Returns the value of this <see cref="global::Torbevex.DataTypesApi.v1.ParseReferencesKind"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns <c>true</c> if this object is equivalent to the other object.
		/// </summary>
		public bool Equals(ParseReferencesKind other) => global::System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns <c>true</c> if this object is equivalent to the other object.
		/// </summary>
		public override bool Equals(object obj) => obj is ParseReferencesKind && Equals((ParseReferencesKind) obj);

		/// <summary>
		/// Returns the hash code for this object.
		/// </summary>
		public override int GetHashCode() => global::System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns <c>true</c> if the two objects are equivalent.
		/// </summary>
		public static bool operator ==(ParseReferencesKind left, ParseReferencesKind right) => left.Equals(right);

		/// <summary>
		/// Returns <c>true</c> if the two objects are not equivalent.
		/// </summary>
		public static bool operator !=(ParseReferencesKind left, ParseReferencesKind right) => !left.Equals(right);

		/// <summary>
		/// Returns <c>true</c> if this value is one of the defined constant values.
		/// </summary>
		public bool IsDefined() => Equals(Single) || Equals(Multiple) || Equals(Detect) || Equals(Scan);

		/// <summary>
		/// JSON converter for ServiceEnum.
		/// </summary>
		public sealed class ParseReferencesKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<ParseReferencesKind>
		{
			/// <summary>Creates a value from a string.</summary>
			protected override ParseReferencesKind CreateCore(string value) => new ParseReferencesKind(value);
		}
	}
}

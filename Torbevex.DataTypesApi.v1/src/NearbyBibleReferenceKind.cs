namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Possible sort orders for references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[global::Newtonsoft.Json.JsonConverter(typeof(NearbyBibleReferenceKindJsonConverter))]
	public struct NearbyBibleReferenceKind : global::System.IEquatable<NearbyBibleReferenceKind>
	{
		/// <summary>
		/// Return the chapter of the original reference.
		/// </summary>
		public static readonly NearbyBibleReferenceKind Parent = new NearbyBibleReferenceKind("parent");
		/// <summary>
		/// Return references that start with the same verse.
		/// </summary>
		public static readonly NearbyBibleReferenceKind Verse = new NearbyBibleReferenceKind("verse");
		/// <summary>
		/// Return references that end with the same verse.
		/// </summary>
		public static readonly NearbyBibleReferenceKind EndVerse = new NearbyBibleReferenceKind("endVerse");
		/// <summary>
		/// Return references that start or end with the same verse.
		/// </summary>
		public static readonly NearbyBibleReferenceKind VerseRange = new NearbyBibleReferenceKind("verseRange");
		/// <summary>
		/// Return references that start with the next verse.
		/// </summary>
		public static readonly NearbyBibleReferenceKind NextVerse = new NearbyBibleReferenceKind("nextVerse");
		/// <summary>
		/// Return references that end with the previous verse.
		/// </summary>
		public static readonly NearbyBibleReferenceKind PreviousVerse = new NearbyBibleReferenceKind("previousVerse");
		/// <summary>
		/// Return references that start with the same chapter.
		/// </summary>
		public static readonly NearbyBibleReferenceKind Chapter = new NearbyBibleReferenceKind("chapter");
		/// <summary>
		/// Return references that start or end with the same chapter.
		/// </summary>
		public static readonly NearbyBibleReferenceKind ChapterRange = new NearbyBibleReferenceKind("chapterRange");
		/// <summary>
		/// Return references that end with the same chapter.
		/// </summary>
		public static readonly NearbyBibleReferenceKind EndChapter = new NearbyBibleReferenceKind("endChapter");
		/// <summary>
		/// Return references that start with the next chapter.
		/// </summary>
		public static readonly NearbyBibleReferenceKind NextChapter = new NearbyBibleReferenceKind("nextChapter");
		/// <summary>
		/// Return references that end with the previous chapter.
		/// </summary>
		public static readonly NearbyBibleReferenceKind PreviousChapter = new NearbyBibleReferenceKind("previousChapter");
		/// <summary>
		/// Return references that start with the same book.
		/// </summary>
		public static readonly NearbyBibleReferenceKind Book = new NearbyBibleReferenceKind("book");
		/// <summary>
		/// Return references that end with the same book.
		/// </summary>
		public static readonly NearbyBibleReferenceKind EndBook = new NearbyBibleReferenceKind("endBook");
		/// <summary>
		/// Return references that start or end with the same book.
		/// </summary>
		public static readonly NearbyBibleReferenceKind BookRange = new NearbyBibleReferenceKind("bookRange");
		/// <summary>
		/// Return references that start with the next book.
		/// </summary>
		public static readonly NearbyBibleReferenceKind NextBook = new NearbyBibleReferenceKind("nextBook");
		/// <summary>
		/// Return references that end with the previous book.
		/// </summary>
		public static readonly NearbyBibleReferenceKind PreviousBook = new NearbyBibleReferenceKind("previousBook");

		/// <summary>
		/// Stores the raw sort-order name; a default struct leaves it null, which ToString reads as
		/// an empty string. Equality and hashing ignore case under ordinal rules, so "nextverse"
		/// equals NextVerse. Unknown strings are kept as they arrive from JSON and only fail
		/// IsDefined, which compares against all sixteen constants; a new constant must be added
		/// there too or it will report as undefined.
		/// </summary>
		private readonly string m_value;

		/// <summary>
		/// Creates a <see cref="global::Torbevex.DataTypesApi.v1.NearbyBibleReferenceKind"/> from the specified value.
		/// </summary>
		public NearbyBibleReferenceKind(string value) => m_value = value;

		/// <summary>
		/// Returns the value of this <see cref="global::Torbevex.DataTypesApi.v1.NearbyBibleReferenceKind"/>.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns <c>true</c> if this object is equivalent to the other object.
		/// </summary>
		public bool Equals(NearbyBibleReferenceKind other) => global::System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns <c>true</c> if this object is equivalent to the other object.
		/// </summary>
		public override bool Equals(object obj) => obj is NearbyBibleReferenceKind && Equals((NearbyBibleReferenceKind) obj);

		/// <summary>
		/// Returns the hash code for this object.
		/// </summary>
		public override int GetHashCode() => global::System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns <c>true</c> if the two objects are equivalent.
		/// </summary>
		public static bool operator ==(NearbyBibleReferenceKind left, NearbyBibleReferenceKind right) => left.Equals(right);

		/// <summary>
		/// Returns <c>true</c> if the two objects are not equivalent.
		/// </summary>
		public static bool operator !=(NearbyBibleReferenceKind left, NearbyBibleReferenceKind right) => !left.Equals(right);

		/// <summary>
		/// Returns <c>true</c> if this value is one of the defined constant values.
		/// </summary>
		public bool IsDefined() => Equals(Parent) || Equals(Verse) || Equals(EndVerse) || Equals(VerseRange) || Equals(NextVerse) || Equals(PreviousVerse) || Equals(Chapter) || Equals(ChapterRange) || Equals(EndChapter) || Equals(NextChapter) || Equals(PreviousChapter) || Equals(Book) || Equals(EndBook) || Equals(BookRange) || Equals(NextBook) || Equals(PreviousBook);

		/// <summary>
		/// JSON converter for ServiceEnum.
		/// </summary>
		public sealed class NearbyBibleReferenceKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<NearbyBibleReferenceKind>
		{
			/// <summary>Creates a value from a string.</summary>
			protected override NearbyBibleReferenceKind CreateCore(string value) => new NearbyBibleReferenceKind(value);
		}
	}
}

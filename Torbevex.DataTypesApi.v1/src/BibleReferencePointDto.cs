namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents a single reference point in a Bible reference.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class BibleReferencePointDto : global::Facility.Core.ServiceDto<BibleReferencePointDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="BibleReferencePointDto"/>.
		/// </summary>
		public BibleReferencePointDto()
		{
		}

		/// <summary>
		/// Which Bible book.
		/// </summary>
		public int? Book { get; set; }

		/// <summary>
		/// The chapter.
		/// </summary>
		public string Chapter { get; set; }

		/// <summary>
		/// The verse.
		/// </summary>
		public string Verse { get; set; }

		/// <summary>
		/// The verse part.
		/// </summary>
		public string VersePart { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(BibleReferencePointDto other)
		{
			// All four fields are compared by value with ordinal string equality, so chapter "1"
			// and "01" differ, and a null Book only matches another null Book.
			return other != null
			    && Book == other.Book
			    && Chapter == other.Chapter
			    && Verse == other.Verse
			    && VersePart == other.VersePart;
		}
	}
}

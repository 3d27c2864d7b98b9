// Stands in for Libronix.DataTypes (outside library): one end of a Bible reference (book, chapter, verse).
using System;
using System.Globalization;

namespace Libronix.DataTypes.Bible
{
	/// <summary>
	/// A book, a chapter of a book, or a verse of a chapter. Chapter and Verse are 0 when absent.
	/// </summary>
	public sealed class BibleReferencePoint : IEquatable<BibleReferencePoint>
	{
		internal BibleReferencePoint(BibleDataType dataType, int book, int chapter, int verse)
		{
			DataType = dataType;
			Book = book;
			Chapter = chapter;
			Verse = verse;
		}

		public BibleDataType DataType { get; }

		public int Book { get; }

		public int Chapter { get; }

		public int Verse { get; }

		/// <summary>
		/// "name.book[.chapter[.verse]]", for example "bible+esv.43.3.16".
		/// </summary>
		public string SaveToString() => DataType.Name + "." + SaveBody();

		public bool Equals(BibleReferencePoint? other) => other is not null && other.Book == Book && other.Chapter == Chapter && other.Verse == Verse;

		public override bool Equals(object? obj) => Equals(obj as BibleReferencePoint);

		public override int GetHashCode() => (Book * 200 + Chapter) * 200 + Verse;

		public override string ToString() => SaveToString();

		internal string SaveBody() => Book.ToString(CultureInfo.InvariantCulture) +
			(Chapter == 0 ? "" : "." + Chapter.ToString(CultureInfo.InvariantCulture) + (Verse == 0 ? "" : "." + Verse.ToString(CultureInfo.InvariantCulture)));

		/// <summary>
		/// Index, across the whole Bible, of the first verse this point covers.
		/// </summary>
		internal int FirstIndex => BibleVerseIndex.GetIndex(Book, Chapter == 0 ? 1 : Chapter, Verse == 0 ? 1 : Verse);

		/// <summary>
		/// Index, across the whole Bible, of the last verse this point covers.
		/// </summary>
		internal int LastIndex
		{
			get
			{
				var book = BibleBook.Get(Book)!;
				int chapter = Chapter == 0 ? book.ChapterCount : Chapter;
				return BibleVerseIndex.GetIndex(Book, chapter, Verse == 0 ? book.GetVerseCount(chapter) : Verse);
			}
		}

		/// <summary>
		/// Creates a point if the book, chapter and verse exist; a verse needs a chapter.
		/// </summary>
		internal static BibleReferencePoint? TryCreate(BibleDataType dataType, int book, int chapter, int verse)
		{
			var bibleBook = BibleBook.Get(book);
			if (bibleBook is null || chapter < 0 || chapter > bibleBook.ChapterCount || verse < 0 || (chapter == 0 && verse != 0) || verse > bibleBook.GetVerseCount(chapter))
				return null;
			return new BibleReferencePoint(dataType, book, chapter, verse);
		}

		/// <summary>
		/// Loads "book[.chapter[.verse]]"; null if it is not a point that exists.
		/// </summary>
		internal static BibleReferencePoint? TryLoad(BibleDataType dataType, string text)
		{
			var parts = text.Split('.');
			if (parts.Length > 3)
				return null;
			var numbers = new int[3];
			for (int index = 0; index < parts.Length; index++)
			{
				if (!int.TryParse(parts[index], NumberStyles.None, CultureInfo.InvariantCulture, out numbers[index]) || numbers[index] == 0)
					return null;
			}
			return TryCreate(dataType, numbers[0], numbers[1], numbers[2]);
		}
	}
}

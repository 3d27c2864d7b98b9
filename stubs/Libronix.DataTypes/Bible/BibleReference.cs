// Stands in for Libronix.DataTypes (outside library): a Bible reference (a book, chapter, verse or a range of them).
using System;
using Libronix.DataTypes.Core;

namespace Libronix.DataTypes.Bible
{
	/// <summary>
	/// A book, chapter or verse, or a range between two of them. Raw form:
	/// "name.book[.chapter[.verse]][-book[.chapter[.verse]]]", for example "bible+esv.43.3.16-43.3.18".
	/// </summary>
	public sealed class BibleReference : DataTypeReference
	{
		internal BibleReference(BibleDataType dataType, BibleReferencePoint start, BibleReferencePoint end)
			: base(dataType)
		{
			StartPoint = start;
			EndPoint = end;
		}

		public new BibleDataType DataType => (BibleDataType) base.DataType;

		public BibleReferencePoint StartPoint { get; }

		/// <summary>
		/// The end of a range; the start point itself when this is not a range.
		/// </summary>
		public BibleReferencePoint EndPoint { get; }

		public override bool IsRange => !StartPoint.Equals(EndPoint);

		/// <summary>
		/// The book the reference starts in.
		/// </summary>
		public BibleBook Book => BibleBook.Get(StartPoint.Book)!;

		/// <summary>
		/// The smallest chapter or book that holds more than this reference; null for a book or
		/// anything wider.
		/// </summary>
		public BibleReference? Parent
		{
			get
			{
				var chapter = ChapterAt(FirstIndex);
				if (chapter.LastIndex >= LastIndex && (chapter.FirstIndex != FirstIndex || chapter.LastIndex != LastIndex))
					return chapter;
				var book = BookAt(FirstIndex);
				if (book.LastIndex >= LastIndex && (book.FirstIndex != FirstIndex || book.LastIndex != LastIndex))
					return book;
				return null;
			}
		}

		public BibleReference FirstVerse => VerseAt(FirstIndex)!;

		public BibleReference LastVerse => VerseAt(LastIndex)!;

		/// <summary>
		/// The verse after this reference's end, across chapter and book ends; null after Revelation 22:21.
		/// </summary>
		public BibleReference? NextVerse => VerseAt(LastIndex + 1);

		public BibleReference? PreviousVerse => VerseAt(FirstIndex - 1);

		public BibleReference FirstChapter => ChapterAt(FirstIndex);

		public BibleReference LastChapter => ChapterAt(LastIndex);

		public BibleReference? NextChapter => LastChapter.LastIndex + 1 < BibleVerseIndex.VerseCount ? ChapterAt(LastChapter.LastIndex + 1) : null;

		public BibleReference? PreviousChapter => FirstChapter.FirstIndex > 0 ? ChapterAt(FirstChapter.FirstIndex - 1) : null;

		public BibleReference FirstBook => BookAt(FirstIndex);

		public BibleReference LastBook => BookAt(LastIndex);

		public BibleReference? NextBook => EndPoint.Book < BibleBook.All.Count ? CreateBook(DataType, LastBook.StartPoint.Book + 1) : null;

		public BibleReference? PreviousBook => StartPoint.Book > 1 ? CreateBook(DataType, StartPoint.Book - 1) : null;

		/// <summary>
		/// 4 bytes of the start (big-endian verse index), then 4 of the inverted end, so that
		/// wider references sort before narrower ones with the same start.
		/// </summary>
		public override byte[] GetSortKey()
		{
			var key = new byte[8];
			WriteIndex(key, 0, FirstIndex);
			WriteIndex(key, 4, ~LastIndex);
			return key;
		}

		public override byte[] GetStartSortKey() => WriteIndex(new byte[4], 0, FirstIndex);

		public override byte[] GetPastEndSortKey() => WriteIndex(new byte[4], 0, LastIndex + 1);

		public override DataTypeReference? GetNarrowSuperset() => Parent;

		public override void SplitRange(out DataTypeReference start, out DataTypeReference end)
		{
			start = new BibleReference(DataType, StartPoint, StartPoint);
			end = new BibleReference(DataType, EndPoint, EndPoint);
		}

		/// <summary>
		/// True when the verses of the two references overlap; any Bible data type compares.
		/// </summary>
		public override bool Intersects(DataTypeReference other) =>
			other is BibleReference bible && FirstIndex <= bible.LastIndex && bible.FirstIndex <= LastIndex;

		public override ReferenceRangeComparison CompareToRange(DataTypeReference other)
		{
			if (!(other is BibleReference bible))
				return new ReferenceRangeComparison(false, false);
			return new ReferenceRangeComparison(bible.FirstIndex <= FirstIndex && LastIndex <= bible.LastIndex,
				FirstIndex <= bible.FirstIndex && bible.LastIndex <= LastIndex);
		}

		protected internal override string SaveBody() => StartPoint.SaveBody() + (IsRange ? "-" + EndPoint.SaveBody() : "");

		internal int FirstIndex => StartPoint.FirstIndex;

		internal int LastIndex => EndPoint.LastIndex;

		internal BibleReference WithDataType(BibleDataType dataType) => new BibleReference(dataType,
			new BibleReferencePoint(dataType, StartPoint.Book, StartPoint.Chapter, StartPoint.Verse),
			new BibleReferencePoint(dataType, EndPoint.Book, EndPoint.Chapter, EndPoint.Verse));

		internal static BibleReference CreateBook(BibleDataType dataType, int book) => Create(dataType, book, 0, 0);

		private static BibleReference Create(BibleDataType dataType, int book, int chapter, int verse)
		{
			var point = new BibleReferencePoint(dataType, book, chapter, verse);
			return new BibleReference(dataType, point, point);
		}

		private BibleReference? VerseAt(int index) =>
			BibleVerseIndex.TryLocate(index, out int book, out int chapter, out int verse) ? Create(DataType, book, chapter, verse) : null;

		private BibleReference ChapterAt(int index)
		{
			BibleVerseIndex.TryLocate(index, out int book, out int chapter, out _);
			return Create(DataType, book, chapter, 0);
		}

		private BibleReference BookAt(int index)
		{
			BibleVerseIndex.TryLocate(index, out int book, out _, out _);
			return CreateBook(DataType, book);
		}

		private static byte[] WriteIndex(byte[] key, int offset, int index)
		{
			key[offset] = (byte) (index >> 24);
			key[offset + 1] = (byte) (index >> 16);
			key[offset + 2] = (byte) (index >> 8);
			key[offset + 3] = (byte) index;
			return key;
		}
	}
}

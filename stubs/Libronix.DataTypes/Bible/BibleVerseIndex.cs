// Stands in for Libronix.DataTypes (outside library): numbers every verse of the versification in order.
namespace Libronix.DataTypes.Bible
{
	/// <summary>
	/// Maps book, chapter and verse to a 0-based index across the whole Bible (Genesis 1:1 is 0)
	/// and back.
	/// </summary>
	internal static class BibleVerseIndex
	{
		static BibleVerseIndex()
		{
			s_chapterStarts = new int[BibleBook.All.Count + 1][];
			int index = 0;
			foreach (var book in BibleBook.All)
			{
				var starts = new int[book.ChapterCount + 1];
				for (int chapter = 1; chapter <= book.ChapterCount; chapter++)
				{
					starts[chapter] = index;
					index += book.GetVerseCount(chapter);
				}
				s_chapterStarts[book.CanonicalNumber] = starts;
			}
			VerseCount = index;
		}

		public static int VerseCount { get; }

		public static int GetIndex(int book, int chapter, int verse) => s_chapterStarts[book][chapter] + verse - 1;

		/// <summary>
		/// The book, chapter and verse at an index; false outside the Bible.
		/// </summary>
		public static bool TryLocate(int index, out int book, out int chapter, out int verse)
		{
			book = chapter = verse = 0;
			if (index < 0 || index >= VerseCount)
				return false;
			for (book = BibleBook.All.Count; s_chapterStarts[book][1] > index; book--)
			{
			}
			var starts = s_chapterStarts[book];
			for (chapter = starts.Length - 1; starts[chapter] > index; chapter--)
			{
			}
			verse = index - starts[chapter] + 1;
			return true;
		}

		private static readonly int[][] s_chapterStarts;
	}
}

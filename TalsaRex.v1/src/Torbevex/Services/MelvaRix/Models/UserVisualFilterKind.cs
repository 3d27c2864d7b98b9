/*
 * Kinds of user visual filter. Each member has an explicit number, so reordering or inserting
 * members does not shift the stored integer values of the others.
 */
namespace Torbevex.Services.MelvaRix.Models
{
	public enum UserVisualFilterKind
	{
		ResourceGroup = 0,
		ReadingPlansGroup = 1,
		CommunityNotesGroup = 2,
		BibleTextOnly = 3,
		BibleTextOnlyApparatusIndicators = 4,
		BibleTextOnlyBibleTextFormatting = 5,
		BibleTextOnlyChapterVerseNumbers = 6,
		BibleTextOnlyFootnoteIndicators = 7,
		BibleTextOnlyNonBibleText = 8,
		BibleTextOnlyOneVersePerLine = 9,
		CorrespondingWords = 10,
		CorrespondingWordsSurface = 11,
		LexiconReformatting = 12,
		ShowArticleTitles = 13,
		ShowPageNumbers = 14,
		WebNotesAndHighlightsGroup = 15,
		WebNotes = 16,
		WebHighlights = 17,
	}
}

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public enum NotesItemMarkupKind
	{
		// The default values provided by this enum must not be modified, because they
		// are provided explicitly as int values to the database. This allows the db
		// data file to share unhighlighted annotation rows in the same table.
		Highlight,
		Glow,
		Underline,
		DoubleUnderline,
		Custom,
		None
	}
}

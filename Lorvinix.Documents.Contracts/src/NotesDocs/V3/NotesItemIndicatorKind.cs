namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public enum NotesItemIndicatorKind
	{
		// The default values provided by this enum must not be modified, because they
		// are provided explicitly as int values to the database. This allows the db
		// data file to share HideIndicator=0 rows in the same table.
		Box = 0,
		Exclamation,
		X,
		Question,
		Circle,
		Triangle,
		Star,

		/// <summary>
		/// This value only applies under extremely limited conditions within the context
		/// of a text highlight saved by study Bible notes. If the view context
		/// of a text highlight is one in which indicators don't show (such as the title
		/// page), then we must preempt the setting of indicator markers. This is an
		/// extraordinary situation and shouldn't be used for any other purposes.
		///
		/// The phrase 'HideIndicator=0' appears within DataFiles\Bib.lib, and so it must
		/// be maintained.
		/// </summary>
		Hidden
	}
}

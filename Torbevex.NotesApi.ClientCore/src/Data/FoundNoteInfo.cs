namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// Information about the location of a found note that points to a resource.
	/// </summary>
	public sealed class FoundNoteInfo
	{
		/// <summary>
		/// The index in the note's AnchorsJson to the anchor at which the note was found.
		/// </summary>
		public int AnchorIndex { get; set; }

		/// <summary>
		/// The WLN text range offset where the note was found, or null if it's not a WLN.
		/// </summary>
		public int? TextRangeOffset { get; set; }

		/// <summary>
		/// The reference sort key where the note was found, or null if it's not a WLN.
		/// </summary>
		public byte[] ReferenceSortKey { get; set; }
	}
}

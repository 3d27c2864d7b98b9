namespace Lorvinix.Documents.Contracts.Handouts
{
	/// <summary>
	/// Contains utility methods to facilitate migration to handouts.
	/// </summary>
	public static class HandoutsMigrationUtility
	{
		/// <summary>
		/// Gets a rank from a positional index (i.e. where the handout was in a sorted collection).
		/// </summary>
		/// <param name="positionIndex">The position index.</param>
		/// <returns>A rank value that corresponds to the specified position in a sort order.</returns>
		public static long GetRankFromPositionIndex(long positionIndex)
		{
			// Ranks start at one gap rather than zero and are spaced one gap apart. For example,
			// index 0 gives 1,000,000,000 and index 2 gives 3,000,000,000, which leaves room to
			// insert items between them.
			return (positionIndex + 1) * HandoutSyncItem.DefaultRankGap;
		}
	}
}

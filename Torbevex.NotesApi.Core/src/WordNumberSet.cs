namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Represents a set of unique word numbers.
	/// </summary>
	public abstract class WordNumberSet
	{
		/// <summary>
		/// Gets the number of word numbers in this set.
		/// </summary>
		public abstract int Count { get; }

		/// <summary>
		/// Saves this instance to a byte array.
		/// </summary>
		/// <returns>A byte array representing this word number set.</returns>
		public abstract byte[] Save();
	}
}

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Represents the data for a reference milestone.
	/// </summary>
	public sealed class ReferenceMilestoneData
	{
		/// <summary>
		/// Gets or sets the name of the reference milestone (e.g. "RSB.Bible.Genesis").
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the sort key for the starting location of the milestone.
		/// </summary>
		public byte[] StartSortKey { get; set; }

		/// <summary>
		/// Gets or sets the sort key for the ending location of the milestone.
		/// </summary>
		public byte[] PastEndSortKey { get; set; }
	}
}

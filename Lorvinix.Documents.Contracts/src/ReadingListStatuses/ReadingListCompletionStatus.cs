namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
	/// <summary>
	/// The overall status of a reading list; the legacy data stores it as the digit 0, 1 or 2.
	/// </summary>
	public enum ReadingListCompletionStatus
	{
		Independent = 0,
		Assigned = 1,
		Completed = 2,
	}
}

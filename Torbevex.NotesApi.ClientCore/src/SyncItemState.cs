namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// Values stored in SyncItemRecord.SyncState; they are kept as plain ints, so a stored number
	/// must stay tied to the same meaning.
	/// </summary>
	public static class SyncItemState
	{
		/// <summary>
		/// Local item has modifications that should be uploaded.
		/// </summary>
		public const int Modified = 1;

		/// <summary>
		/// Local item has modifications which are currently being uploaded.
		/// </summary>
		public const int Submitting = 2;

		/// <summary>
		/// Local item is modified but has been completely uploaded to the server.
		/// </summary>
		public const int Submitted = 3;

		/// <summary>
		/// Local item is in sync with the current downloaded item.
		/// </summary>
		public const int Synced = 4;

		/// <summary>
		/// The upload encountered a problem.
		/// </summary>
		public const int SubmitError = 5;

		/// <summary>
		/// The download encountered a problem.
		/// </summary>
		public const int DownloadError = 6;
	}
}

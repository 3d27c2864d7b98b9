namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// Why a sync item is being tracked.
	/// </summary>
	public enum SyncItemPurpose
	{
		/// <summary>
		/// Item to be downloaded.
		/// </summary>
		Download,

		/// <summary>
		/// Item to be uploaded.
		/// </summary>
		Upload,

		/// <summary>
		/// Item to be created on the service and later uploaded.
		/// </summary>
		CreateNew,
	}
}

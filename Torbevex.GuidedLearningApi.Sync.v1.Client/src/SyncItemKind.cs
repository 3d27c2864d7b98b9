namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Identifies the sync item kind.
	/// </summary>
	public enum SyncItemKind
	{
		/// <summary>
		/// Heading sync item.
		/// </summary>
		Heading,

		/// <summary>
		/// Schedule sync item.
		/// </summary>
		Schedule,

		/// <summary>
		/// Progress sync item.
		/// </summary>
		Progress,
	}
}

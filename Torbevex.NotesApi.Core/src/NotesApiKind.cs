namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Where a Notes API runs: on a client over its local store, or on the sync server.
	/// </summary>
	public enum NotesApiKind
	{
		Client,
		Server,
	}
}

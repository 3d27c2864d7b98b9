namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Who calls a Notes API: an app on behalf of its user, or an internal service.
	/// </summary>
	public enum NotesApiCallerKind
	{
		User,
		Service,
	}
}

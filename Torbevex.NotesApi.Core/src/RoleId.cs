namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The user's role on a note or notebook as stored (the Role columns default to 1, the owner).
	/// </summary>
	public enum RoleId
	{
		None = 0,
		Owner = 1,
		Editor = 2,
		Viewer = 3,
		User = Owner,
	}
}

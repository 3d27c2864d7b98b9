namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Stored notebook roles grouped by what they allow: Normal (owner) edits and deletes, DeleteFromTrash (editor) edits and
	/// may only delete what is in the trash.
	/// </summary>
	public enum NotebookRole
	{
		Normal = RoleId.Owner,
		DeleteFromTrash = RoleId.Editor,
	}
}

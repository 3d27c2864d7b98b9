using System;
using System.Globalization;
using System.Text;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Where a page of notebooks resumes: the sort value and notebook id of the first notebook of the next page.
	/// It travels as the API's opaque "next" string.
	/// </summary>
	public sealed class NotebookKey
	{
		public static NotebookKey CreateForNotebookId(long notebookId) => new NotebookKey("id", notebookId, null, null, null);

		public static NotebookKey CreateForCreatedDesc(string createdDate, long notebookId) => new NotebookKey("createdDesc", notebookId, createdDate, null, null);

		public static NotebookKey CreateForCreatedAsc(string createdDate, long notebookId) => new NotebookKey("createdAsc", notebookId, createdDate, null, null);

		public static NotebookKey CreateForModifiedDesc(string modifiedDate, long notebookId) => new NotebookKey("modifiedDesc", notebookId, null, modifiedDate, null);

		public static NotebookKey CreateForModifiedAsc(string modifiedDate, long notebookId) => new NotebookKey("modifiedAsc", notebookId, null, modifiedDate, null);

		public static NotebookKey CreateForTitle(string title, long notebookId) => new NotebookKey("title", notebookId, null, null, title);

		public string Kind { get; }

		public long NextNotebookId { get; }

		public string CreatedDate { get; }

		public string ModifiedDate { get; }

		public string Title { get; }

		public override string ToString() => NotesKeyEncoding.Encode(Kind, NextNotebookId.ToString(CultureInfo.InvariantCulture), CreatedDate, ModifiedDate, Title);

		/// <summary>
		/// Reads a key made by ToString; null if the text is not one.
		/// </summary>
		public static NotebookKey TryParse(string text)
		{
			var parts = NotesKeyEncoding.TryDecode(text, 5);
			if (parts is null || !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var notebookId))
				return null;
			return new NotebookKey(parts[0], notebookId, parts[2], parts[3], parts[4]);
		}

		private NotebookKey(string kind, long notebookId, string createdDate, string modifiedDate, string title)
		{
			Kind = kind;
			NextNotebookId = notebookId;
			CreatedDate = createdDate;
			ModifiedDate = modifiedDate;
			Title = title;
		}
	}
}

using System;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Properties of a notebook that is returned by ListNotebooks.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NotebookHeadingDto : Facility.Core.ServiceDto<NotebookHeadingDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NotebookHeadingDto()
		{
		}

		/// <summary>
		/// The ID of the notebook.
		/// </summary>
		public string ExternalId { get; set; }

		/// <summary>
		/// The time when the notebook was created.
		/// </summary>
		public string Created { get; set; }

		/// <summary>
		/// The ID of the user that created the notebook.
		/// </summary>
		public string CreatedBy { get; set; }

		/// <summary>
		/// An arbitrary value that's intended for use by the application.
		/// </summary>
		public string ImportId { get; set; }

		/// <summary>
		/// The time when the notebook's content was last modified.
		/// </summary>
		[Obsolete]
		public string Modified { get; set; }

		/// <summary>
		/// True if the notebook is trashed (and can be undone by calling RestoreNotebook).
		/// </summary>
		public bool? IsTrashed { get; set; }

		/// <summary>
		/// The title of the notebook.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// If the authenticated user has access to this notebook, contains the user's role for the notebook.
		/// </summary>
		public Role? Role { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NotebookHeadingDto other)
		{
			// other is checked first because every later term reads its properties. Strings
			// compare ordinally and case-sensitively, unlike the field structs. Nullable values
			// match only when both are null or both hold the same value, so a null IsTrashed
			// differs from false. The obsolete Modified still takes part.
			return other != null &&
				ExternalId == other.ExternalId &&
				Created == other.Created &&
				CreatedBy == other.CreatedBy &&
				ImportId == other.ImportId &&
				Modified == other.Modified &&
				IsTrashed == other.IsTrashed &&
				Title == other.Title &&
				Role == other.Role;
		}
	}
}

/*
 * Holds one notebook row with the same identity, revision, audit, lifecycle-flag and role fields
 * as a note row, plus a title of at most 1024 characters.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NotebookRecord
	{
		[Key]
		public long NotebookId { get; set; }
		[Required]
		[ExternalId]
		public string ExternalId { get; set; }
		[RevisionToken]
		public string RevisionToken { get; set; }
		[AccountId]
		public string CreatedBy { get; set; }
		[Required]
		[DateTimeUtc]
		public string CreatedDate { get; set; }
		[AccountId]
		public string ModifiedBy { get; set; }
		[DateTimeUtc]
		public string ModifiedDate { get; set; }
		[ImportId]
		public string ImportId { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsTrashed { get; set; }
		public bool IsSyncing { get; set; }
		/// <summary>
		/// Title has a length cap but no Required attribute, so a null title passes validation.
		/// </summary>
		[StringLength(1024)]
		public string Title { get; set; }
		public RoleId Role { get; set; }
	}
}

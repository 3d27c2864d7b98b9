/*
 * Row holding one item's sync data: its kind, the note or notebook it refers to, revision,
 * deletion flag, editor and modification time. It also stores an epoch, document and upload ids,
 * an integer SyncState and extra JSON text.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.Core.Data;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class SyncItemRecord
	{
		[Key]
		public long SyncItemId { get; set; }
		public SyncItemKind Kind { get; set; }
		public long? NoteId { get; set; }
		public long? NotebookId { get; set; }
		public long? RevisionNumber { get; set; }
		public bool IsDeleted { get; set; }
		public int? LastEditorId { get; set; }
		[DateTimeUtc]
		public string? ModifiedUtc { get; set; }
		public int? Epoch { get; set; }
		public string? SyncDocId { get; set; }
		public string? LastUploadId { get; set; }
		public int SyncState { get; set; }
		public string? ExtraJson { get; set; }
	}
}

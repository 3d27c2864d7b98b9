/*
 * A fetched sync item with the stored role on its document, or a missing flag.
 */
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed class GetSyncItemResponse
	{
		public bool IsDocMissing { get; set; }

		public SyncItemDto Item { get; set; }

		public RoleId DocRole { get; set; }
	}
}

// Stands in for Lorvinix.Sync.Patch.SyncItemPatchException (outside sync library): a patch could not be applied
// or its check did not match the patched content.
namespace Lorvinix.Sync.Patch
{
	/// <summary>
	/// The exception thrown when a sync item patch fails to apply or to verify.
	/// </summary>
	public class SyncItemPatchException : SyncItemException
	{
		public SyncItemPatchException(string message)
			: base(message)
		{
		}
	}
}

// Stands in for Lorvinix.Sync.JsonPatchableSyncItem<T> (outside sync library): a sync item that can travel as a
// patch of its JSON. A patch item carries Patch (a JSON merge patch of the item's content properties) and
// PatchCheck (the check of the patched content: lowercase hex SHA-256 of its compact JSON); applying it to the
// current item gives the full new item.
using System;
using System.Security.Cryptography;
using System.Text;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync
{
	/// <summary>
	/// A sync item that can be sent as a JSON patch.
	/// </summary>
	public abstract class JsonPatchableSyncItem<T> : SyncItem
		where T : JsonPatchableSyncItem<T>
	{
		/// <summary>
		/// Creates an empty item.
		/// </summary>
		protected JsonPatchableSyncItem()
		{
		}

		/// <summary>
		/// Copies the sync data of the source; derived classes copy their content and patch.
		/// </summary>
		protected JsonPatchableSyncItem(JsonPatchableSyncItem<T> source)
			: base(source)
		{
		}

		/// <summary>
		/// The patch, if this item is a patch.
		/// </summary>
		[JsonProperty("patch", NullValueHandling = NullValueHandling.Ignore)]
		public SyncItemPatch Patch { get; set; }

		/// <summary>
		/// The check of the content that the patch must produce.
		/// </summary>
		[JsonProperty("patchCheck", NullValueHandling = NullValueHandling.Ignore)]
		public string PatchCheck { get; set; }

		/// <summary>
		/// True if this item is a patch rather than a full item.
		/// </summary>
		public bool IsPatch()
		{
			return Patch != null;
		}

		/// <summary>
		/// Creates the check of patched content.
		/// </summary>
		public static string CreatePatchCheck(JToken content)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(content.ToString(Formatting.None)))).ToLowerInvariant();
		}

		/// <summary>
		/// Throws a SyncItemPatchException if the patched content does not match PatchCheck.
		/// </summary>
		protected virtual void VerifyPatchCheck(T patchableItem, JToken patched)
		{
			if (PatchCheck != null && CreatePatchCheck(patched) != PatchCheck)
				throw new SyncItemPatchException("The patch check of item " + patchableItem.Id + " does not match.");
		}

		/// <summary>
		/// Compares the patch and patch check; derived classes compare their content too.
		/// </summary>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var item = other as JsonPatchableSyncItem<T>;
			return item != null && item.PatchCheck == PatchCheck &&
				(item.Patch == null ? Patch == null : Patch != null && JToken.DeepEquals(item.Patch.MergePatch, Patch.MergePatch));
		}
	}
}

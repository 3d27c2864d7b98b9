/*
 * Sync item linking a resource to a device app through an Id of the form deviceAppId/resourceId.
 * It also carries a DownloadToDevice flag, which is compared in equivalence and copied on clone.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.MobileResources.V2
{
    public sealed class MobileResourceSyncItem : SyncItem
    {
        /// <summary>
        /// New instances start at true, and the private copy constructor carries the source's value
        /// over.
        /// </summary>
        public bool DownloadToDevice { get; set; } = true;

        public MobileResourceSyncItem()
        {
        }

        public static string ServiceName = "MobileResources";

        /// <summary>
        /// Example: JoinSyncItemId(3, "abc") gives "3/abc", and SplitSyncItemId turns that back
        /// into 3 and "abc".
        /// </summary>
        public static string JoinSyncItemId(int deviceAppId, string resourceId)
        {
            return deviceAppId.ToString() + "/" + resourceId;
        }

        public static void SplitSyncItemId(string itemId, out int deviceAppId, out string resourceId)
        {
            // The Id is split at the first slash only: "3/a/b" yields deviceAppId 3 and resourceId
            // "a/b". An Id with no slash throws SyncItemException.
            var strings = itemId.Split(new[] { '/' }, 2);
            if (strings.Length != 2)
            {
                throw new SyncItemException("Invalid sync Id: Should be in the format '(deviceapp ID)/(resourceId)'");
            }

            // For a non-numeric or out-of-range prefix, int.Parse throws FormatException or
            // OverflowException rather than SyncItemException.
            deviceAppId = int.Parse(strings[0]);
            resourceId = strings[1];
        }

        public MobileResourceSyncItem Clone()
        {
            return (MobileResourceSyncItem)CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var item = other as MobileResourceSyncItem;
            // An item of another type is never equivalent; beyond the base, only the flag matters.
            return item != null && item.DownloadToDevice == DownloadToDevice;
        }

        protected override SyncItem CloneCore()
        {
            return new MobileResourceSyncItem(this);
        }

        protected override void ValidateCore()
        {
            int deviceAppId;
            string resourceId;
            // This throws for a malformed Id. deviceAppId is parsed and then left unused, and only
            // the resource part has to be legal.
            SplitSyncItemId(Id, out deviceAppId, out resourceId);

            if (!ResourceIdUtility.IsLegalId(resourceId))
            {
                throw new SyncItemException("Resource ID \"" + resourceId + "\" is in an invalid format.");
            }
        }

        private MobileResourceSyncItem(MobileResourceSyncItem source)
            : base(source)
        {
            this.DownloadToDevice = source.DownloadToDevice;
        }
    }
}

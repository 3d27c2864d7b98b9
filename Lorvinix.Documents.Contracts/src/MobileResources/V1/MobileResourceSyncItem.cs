/*
 * Sync item that ties a resource to a device app through an Id of the form deviceAppId/resourceId.
 * It adds no fields beyond the base, so its own equivalence check always passes, and validation
 * looks only at the Id.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.MobileResources.V1
{
    public sealed class MobileResourceSyncItem : SyncItem
    {
        public MobileResourceSyncItem()
        {
        }
        
        public static string ServiceName = "MobileResources";
        
        /// <summary>
        /// Example: JoinSyncItemId(7, "abc") gives "7/abc".
        /// </summary>
        public static string JoinSyncItemId(int deviceAppId, string resourceId)
        {
            return deviceAppId.ToString() + "/" + resourceId;
        }

        public static void SplitSyncItemId(string itemId, out int deviceAppId, out string resourceId)
        {
            // The split limit of 2 leaves later slashes in the resource id, and a missing slash
            // throws SyncItemException.
            var strings = itemId.Split(new[] { '/' }, 2);
            if (strings.Length != 2)
            {
                throw new SyncItemException("Invalid sync Id: Should be in the format '(deviceapp ID)/(resourceId)'");
            }

            // A non-numeric or out-of-range prefix makes int.Parse throw FormatException or
            // OverflowException, not SyncItemException.
            deviceAppId = int.Parse(strings[0]);
            resourceId = strings[1];
        }

        public MobileResourceSyncItem Clone()
        {
            return (MobileResourceSyncItem)CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            return true;
        }

        protected override SyncItem CloneCore()
        {
            return new MobileResourceSyncItem(this);
        }

        protected override void ValidateCore()
        {
            int deviceAppId;
            string resourceId;
            // Splitting throws for a malformed Id. The device app number is parsed but not used;
            // only the resource part is checked.
            SplitSyncItemId(Id, out deviceAppId, out resourceId);

            if (!ResourceIdUtility.IsLegalId(resourceId))
            {
                throw new SyncItemException("Resource ID \"" + resourceId + "\" is in an invalid format.");
            }
        }

        private MobileResourceSyncItem(MobileResourceSyncItem source)
            : base(source)
        {
        }
    }
}

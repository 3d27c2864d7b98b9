/*
 * Sync item for a device app with no fields beyond the base; its Id must be a legal resource id.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.MobileResources.V1
{
    public sealed class DeviceAppSyncItem : SyncItem
    {
        public DeviceAppSyncItem()
        {
        }
        
        public static string ServiceName = "MobileResources";

        public DeviceAppSyncItem Clone()
        {
            return (DeviceAppSyncItem)CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            // This type adds no fields, so its part of the comparison always succeeds, and only
            // what the base compares can differ.
            return true;
        }

        protected override SyncItem CloneCore()
        {
            return new DeviceAppSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // The whole Id is checked here, unlike a mobile resource item, whose Id also carries a
            // device app number.
            if (!ResourceIdUtility.IsLegalId(Id))
            {
                throw new SyncItemException("Id \"" + Id + "\" is in an invalid format.");
            }
        }

        private DeviceAppSyncItem(DeviceAppSyncItem source)
            : base(source)
        {
        }
    }
}

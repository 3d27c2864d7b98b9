/*
 * Device app sync item that adds a DownloadToDevice flag; the flag takes part in equivalence and
 * is copied on clone.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.MobileResources.V2
{
    public sealed class DeviceAppSyncItem : SyncItem
    {
        /// <summary>
        /// New instances start at true, and a copy takes the source's value.
        /// </summary>
        public bool DownloadToDevice { get; set; } = true;

        public DeviceAppSyncItem()
        {
        }

        public static string ServiceName = "MobileResources";

        /// <summary>
        /// Returns a copy of this item.
        /// </summary>
        public DeviceAppSyncItem Clone()
        {
            return (DeviceAppSyncItem)CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var item = other as DeviceAppSyncItem;
            // An item of another type is never equivalent; beyond the base, only DownloadToDevice
            // is compared.
            return item != null && item.DownloadToDevice == DownloadToDevice;
        }

        protected override SyncItem CloneCore()
        {
            return new DeviceAppSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // The whole Id must pass ResourceIdUtility.IsLegalId.
            if (!ResourceIdUtility.IsLegalId(Id))
            {
                throw new SyncItemException("Id \"" + Id + "\" is in an invalid format.");
            }
        }

        private DeviceAppSyncItem(DeviceAppSyncItem source)
            : base(source)
        {
            this.DownloadToDevice = source.DownloadToDevice;
        }
    }
}

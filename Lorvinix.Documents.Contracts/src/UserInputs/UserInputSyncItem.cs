/*
 * Defines the sync record for a user input whose only payload is rich text, keyed by a compound id
 * of the form resourceId/inputId. JoinSyncId builds that id and SplitSyncId takes it apart.
 * Validation consists only of checking that the item's Id splits, and equivalence compares
 * RichText alone.
 */
#region Usings

using System;
using Libronix.Utility;
using Libronix.Utility.Json;
using Libronix.Utility.Serialization;
using Lorvinix.Sync;
using Newtonsoft.Json;

#endregion

namespace Lorvinix.Documents.Contracts.UserInputs
{
    public sealed class UserInputSyncItem : SyncItem
    {
        public UserInputSyncItem()
        {
        }

        public static string ServiceName = "UserInputs";

        [JsonProperty("richText", NullValueHandling = NullValueHandling.Include)]
        public string RichText { get; set; }

        public UserInputSyncItem Clone()
        {
            return (UserInputSyncItem)CloneCore();
        }

        #region General members

        /// <summary>
        /// AKA construct a user input SyncId
        /// </summary>
        public static string JoinSyncId(string resourceId, string inputId)
        {
            return resourceId + "/" + inputId;
        }

        /// <summary>
        /// AKA de-construct a user input SyncId
        /// </summary>
        public static void SplitSyncId(string syncId, out string resourceId, out string inputId)
        {
            try
            {
                // The split stops at the first '/', so "r1/a/b" yields resourceId "r1" and inputId
                // "a/b". An inputId containing '/' therefore round-trips through JoinSyncId, and
                // an empty side such as "/x" is accepted.
                var resourceIdAndInputId = syncId.Split(new char[] { '/' }, 2);
                if (resourceIdAndInputId.Length != 2)
                    throw new FormatException("Invalid sync Id");

                resourceId = resourceIdAndInputId[0];
                inputId = resourceIdAndInputId[1];
            }
            catch (FormatException e)
            {
                // The FormatException raised for a missing '/' is rewrapped, so callers see a
                // SyncItemException that carries the offending id.
                throw new SyncItemException(StringUtility.FormatInvariant("Failed to parse sync Id: '{0}'. Should be in the format '(resourceId)/(inputId)'", syncId), e);
            }
        }

        #endregion

        #region Core Overrides

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var checkOther = other as UserInputSyncItem;
            if (checkOther == null || checkOther.RichText != RichText)
            {
                return false;
            }

            return true;
        }

        protected override SyncItem CloneCore()
        {
            return new UserInputSyncItem(this);
        }

        protected override void ValidateCore()
        {
            string resourceId;
            string inputId;
            // The split parts are discarded; the call exists only for its exception when Id lacks
            // a '/'.
            SplitSyncId(Id, out resourceId, out inputId);
        }

        #endregion

        #region Private members

        private UserInputSyncItem(UserInputSyncItem source) :
            base(source)
        {
            this.RichText = source.RichText;
        }

        #endregion
    }
}

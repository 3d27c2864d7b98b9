/*
 * Sync record for one shortcut: a title, a rank for ordering, a command with an optional resource
 * id, display settings, an icon given by URI or bytes, and a folder name. Ids are GUIDs in a
 * single accepted spelling. MergeChanges starts from the newer copy and merges field by field, and
 * the Core overrides supply cloning, equivalence and validation to the base SyncItem.
 */
using System;
using System.ComponentModel;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lorvinix.Documents.Contracts.Shortcuts
{
    public sealed class ShortcutsSyncItem : SyncItem
    {
        public const string ServiceName = "Shortcuts";
        public static readonly long DefaultRankGap = 1000000000;

        public ShortcutsSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// A long can never be null, so the null setting has no effect and rank is always written.
        /// </summary>
        [JsonProperty("rank", NullValueHandling = NullValueHandling.Ignore)]
        public long Rank { get; set; }

        [JsonProperty("command", NullValueHandling = NullValueHandling.Ignore)]
        public string Command { get; set; }

        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Populate fills in IconOnly when the JSON has no displayMode key; the value is still
        /// written on output.
        /// </summary>
        [JsonProperty("displayMode", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(ShortcutDisplayMode.IconOnly)]
        public ShortcutDisplayMode DisplayMode { get; set; }

        [JsonProperty("customLabel", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomLabel { get; set; }

        [JsonProperty("iconUri", NullValueHandling = NullValueHandling.Ignore)]
        public string IconUri { get; set; }

        [JsonProperty("iconBytes", NullValueHandling = NullValueHandling.Ignore)]
        public byte[] IconBytes { get; set; }

        [JsonProperty("folderName", NullValueHandling = NullValueHandling.Ignore)]
        public string FolderName { get; set; }

        public static string ConvertGuidToId(Guid guid)
        {
            return guid.ToLowerNoDashString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            var guid = TryConvertIdToGuid(id);
            if (!guid.HasValue)
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }

            return guid.Value;
        }

        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid guid;
            // The round-trip check accepts only ids equal to ConvertGuidToId of the parsed GUID,
            // so accepted ids and their GUIDs convert back and forth without loss.
            if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
            {
                return null;
            }

            return guid;
        }

        public ShortcutsSyncItem Clone()
        {
            return (ShortcutsSyncItem) CloneCore();
        }

        public static ShortcutsSyncItem MergeChanges(MergeTriple<ShortcutsSyncItem> mergeTriple)
        {
            var result = mergeTriple.Newer.Clone();

            result.Title = mergeTriple.MergeProperty(x => x.Title);
            result.Rank = mergeTriple.MergeProperty(x => x.Rank);
            // Command and ResourceId are merged as one anonymous-typed value whose generated
            // equality compares both members, so the two are decided as a single value rather than
            // field by field.
            var commandAndResourceId = mergeTriple.MergeProperty(x => new {x.Command, x.ResourceId});
            result.Command = commandAndResourceId.Command;
            result.ResourceId = commandAndResourceId.ResourceId;
            result.DisplayMode = mergeTriple.MergeProperty(x => x.DisplayMode);
            result.CustomLabel = mergeTriple.MergeProperty(x => x.CustomLabel);
            // Arrays compare by reference by default, so a comparer built on ArrayUtility.AreEqual
            // is supplied in its place.
            result.IconBytes = mergeTriple.MergeProperty(x => x.IconBytes, new GenericEqualityComparer<byte[]>(ArrayUtility.AreEqual));
            result.IconUri = mergeTriple.MergeProperty(x => x.IconUri);
            result.FolderName = mergeTriple.MergeProperty(x => x.FolderName);

            return result;
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var result = other as ShortcutsSyncItem;

            return result != null &&
                   Title == result.Title &&
                   Rank == result.Rank &&
                   Command == result.Command &&
                   ResourceId == result.ResourceId &&
                   DisplayMode == result.DisplayMode &&
                   CustomLabel == result.CustomLabel &&
                   IconUri == result.IconUri &&
                   FolderName == result.FolderName &&
                   ArrayUtility.AreEqual(IconBytes, result.IconBytes);
        }

        protected override SyncItem CloneCore()
        {
            return new ShortcutsSyncItem(this);
        }

        protected override void ValidateCore()
        {
            if (Title == null)
            {
                throw new SyncItemException("Shortcut must have a title");
            }

            // Rank must be at least 1; a zero rank, which is also the unset default, fails.
            if (Rank <= 0)
            {
                throw new SyncItemException("Rank must be greater than zero");
            }

            if (Command == null)
            {
                throw new SyncItemException("Shortcut must have a command");
            }

            // An empty or null ResourceId is allowed; only a non-empty one is checked for
            // legality.
            if (!ResourceId.IsNullOrEmpty() && !ResourceIdUtility.IsLegalId(ResourceId))
            {
                throw new SyncItemException("Invalid resource id: '{0}'".FormatInvariant(ResourceId));
            }
        }

        private ShortcutsSyncItem(ShortcutsSyncItem source)
            : base(source)
        {
            Title = source.Title;
            Rank = source.Rank;
            Command = source.Command;
            ResourceId = source.ResourceId;
            DisplayMode = source.DisplayMode;
            CustomLabel = source.CustomLabel;
            IconUri = source.IconUri;
            // The icon array is cloned so edits to one item's bytes do not show in the other.
            IconBytes = (source.IconBytes != null) ? (byte[]) source.IconBytes.Clone() : null;
            FolderName = source.FolderName;
        }
    }
}

/*
 * Builds and parses library catalog sync ids of the form userId/resourceId. It offers one parser
 * that throws and one that returns false.
 */
using System;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
    public sealed class LibraryCatalogUtility
    {
        public static void SplitSyncId(string syncId, out int userId, out string resourceId)
        {
            try
            {
                // The split limit of 2 keeps any later slashes in the resource id: "12/a/b" gives
                // userId 12 and resourceId "a/b".
                var strings = syncId.Split(new[] { '/' }, 2);
                if (strings.Length != 2)
                {
                    throw new FormatException("Invalid sync Id");
                }

                userId = int.Parse(strings[0]);
                resourceId = strings[1];
            }
            catch (FormatException ex)
            {
                throw new SyncItemException(StringUtility.FormatInvariant("Failed to parse sync Id: '{0}'. Should be in the format '(userId)/(resourceId)'", syncId), ex);
            }
        }

        public static bool TrySplitSyncId(string syncId, out int userId, out string resourceId)
        {
            var strings = syncId.Split(new[] { '/' }, 2);
            if (strings.Length != 2 || !int.TryParse(strings[0], out userId))
            {
                // Both out values must be assigned on the false path, including when TryParse was
                // never reached because there was no slash.
                userId = 0;
                resourceId = null;
                return false;
            }

            resourceId = strings[1];
            return true;
        }

        public static string JoinSyncId(int userId, string resourceId)
        {
            return userId.ToString() + "/" + resourceId;
        }
    }
}

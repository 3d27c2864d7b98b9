#region Usings

using Libronix.Utility;
using Lorvinix.Sync;

#endregion

namespace Lorvinix.Documents.Contracts.Shortcuts
{
    public static class ShortcutsMigrationUtility
    {
        // 
        // Migration Notes
        // 
        // 1. The rank of the first item will be (positionIndex+1) * DefaultRankGap
        //      where positionIndex is zero-based and denotes the item's position
        //      among its siblings. For example, the first sibling has position
        //      index 0, the third sibling has position index 2.
        // 

        public static long GetRankFromPositionIndex(long positionIndex)
        {
            // Ranks start at one gap, not at zero, so index 0 gives one DefaultRankGap; the step
            // between ranks depends on ShortcutsSyncItem.DefaultRankGap.
            return (positionIndex + 1) * ShortcutsSyncItem.DefaultRankGap;
        }
    }
}

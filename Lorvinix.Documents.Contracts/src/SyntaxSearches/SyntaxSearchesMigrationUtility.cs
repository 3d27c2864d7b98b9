namespace Lorvinix.Documents.Contracts.SyntaxSearches
{
    public static class SyntaxSearchesMigrationUtility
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
            // The gap between ranks leaves room to insert items later without renumbering. For
            // example, index 2 gives 3 * 1,000,000,000 = 3,000,000,000.
            return (positionIndex + 1) * SyntaxSearchSyncItem.DefaultRankGap;
        }
    }
}

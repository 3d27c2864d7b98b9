/*
 * Maps a zero-based position index to a rank: index 2 gives 3,000,000,000.
 */
namespace Lorvinix.Documents.Contracts.SelfTests
{
	public static class SelfTestsMigrationUtility
	{
		public static long GetRankFromPositionIndex(long positionIndex)
		{
			return (positionIndex + 1) * SelfTestSyncItem.DefaultRankGap;
		}
	}
}

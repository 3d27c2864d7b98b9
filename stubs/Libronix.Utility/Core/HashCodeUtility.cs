// Stands in for Libronix.Utility.HashCodeUtility (outside utility library): combining hash codes.
namespace Libronix.Utility
{
	public static class HashCodeUtility
	{
		public static int CombineHashCodes(int first, int second) => unchecked((first * 397) ^ second);

		public static int CombineHashCodes(params int[] hashCodes)
		{
			int hash = 17;
			foreach (int hashCode in hashCodes)
				hash = CombineHashCodes(hash, hashCode);
			return hash;
		}
	}
}

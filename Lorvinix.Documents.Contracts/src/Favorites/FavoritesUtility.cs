namespace Lorvinix.Documents.Contracts.Favorites
{
    /// <summary>
    /// Defines constants related to favorites.
    /// </summary>
    public static class FavoritesUtility
    {
        /// <summary>
        /// The default gap between the ranks of neighbouring items.
        /// </summary>
        public static readonly long DefaultRankGap = 1000000000L;
    }
}

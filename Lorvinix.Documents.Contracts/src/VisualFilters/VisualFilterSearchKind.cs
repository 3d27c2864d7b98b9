namespace Lorvinix.Documents.Contracts.VisualFilters
{
    /// <summary>
    /// The kind of search a visual filter runs (legacy XML "search-kind", read case-insensitively).
    /// </summary>
    public enum VisualFilterSearchKind
    {
        Basic,
        Bible,
        Morph,
    }
}

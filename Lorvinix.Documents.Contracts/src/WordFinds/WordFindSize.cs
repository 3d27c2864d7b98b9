namespace Lorvinix.Documents.Contracts.WordFinds
{
    /// <summary>
    /// The relative size of a word find grid (legacy XML "size" attribute).
    /// </summary>
    public enum WordFindSize
    {
        Small,
        Medium,
        Large,
    }
}

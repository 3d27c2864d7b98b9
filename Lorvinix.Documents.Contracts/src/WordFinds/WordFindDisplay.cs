namespace Lorvinix.Documents.Contracts.WordFinds
{
    /// <summary>
    /// How the letters in the cells of a word find are displayed (legacy XML "display" attribute).
    /// </summary>
    public enum WordFindDisplay
    {
        Uppercase,
        Lowercase,
    }
}

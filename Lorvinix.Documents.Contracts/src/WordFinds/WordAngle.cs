namespace Lorvinix.Documents.Contracts.WordFinds
{
    /// <summary>
    /// The line along which a word is placed in the grid (legacy XML "angle" attribute).
    /// </summary>
    public enum WordAngle
    {
        Horizontal,
        Vertical,
        DiagonalDown,
        DiagonalUp,
    }
}

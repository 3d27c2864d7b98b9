namespace Lorvinix.Documents.Contracts.WordFinds
{
    /// <summary>
    /// Whether a placed word reads forwards or backwards along its angle (legacy XML "direction" attribute).
    /// </summary>
    public enum WordDirection
    {
        Forward,
        Backward,
    }
}

namespace Lorvinix.Documents.Contracts.Shortcuts
{
    /// <summary>
    /// How a shortcut is shown on the toolbar: its icon, its label (title or custom label), or both.
    /// </summary>
    public enum ShortcutDisplayMode
    {
        IconOnly,
        LabelOnly,
        IconAndLabel,
    }
}

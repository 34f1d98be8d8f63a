namespace Groupdocs.Comparison.Common
{
    /// <summary>
    /// Kinds of changes.
    /// </summary>
    public enum ChangeType
    {
        None = 0,
        Copy,
        Insert,
        Delete,
        StyleChange
    }
}

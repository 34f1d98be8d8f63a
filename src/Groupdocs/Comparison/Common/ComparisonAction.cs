namespace Groupdocs.Comparison.Common
{
    /// <summary>
    /// What to do with a change; None leaves it as it is.
    /// </summary>
    public enum ComparisonAction
    {
        None = 0,
        Accept,
        Reject
    }
}

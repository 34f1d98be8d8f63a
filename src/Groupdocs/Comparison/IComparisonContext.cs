namespace Groupdocs.Comparison
{
    /// <summary>
    /// What a comparison exposes of its context.
    /// </summary>
    public interface IComparisonContext
    {
        /// <summary>
        /// Gets the path of the result file.
        /// </summary>
        string OutputFile { get; }
    }
}

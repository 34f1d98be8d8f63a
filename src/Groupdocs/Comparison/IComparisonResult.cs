namespace Groupdocs.Comparison
{
    /// <summary>
    /// A stored comparison result.
    /// </summary>
    public interface IComparisonResult
    {
        /// <summary>
        /// Gets the key of the source document.
        /// </summary>
        string SourceDocumentId { get; }

        /// <summary>
        /// Gets the key of the target document.
        /// </summary>
        string TargetDocumentId { get; }

        /// <summary>
        /// Gets the stored result document.
        /// </summary>
        Groupdocs.Data.Document OutputDocument { get; }

        /// <summary>
        /// Gets how similar the documents are, in percent.
        /// </summary>
        double SimilarityPercentage { get; }
    }
}

namespace Groupdocs.Comparison
{
    /// <summary>
    /// Details of a stored document.
    /// </summary>
    public interface IComparisonDocumentDetails
    {
        /// <summary>
        /// Gets whether the document can be compared.
        /// </summary>
        bool Supported { get; }

        /// <summary>
        /// Gets the key of the document.
        /// </summary>
        string Guid { get; }

        /// <summary>
        /// Gets the name of the document.
        /// </summary>
        string Name { get; }
    }
}

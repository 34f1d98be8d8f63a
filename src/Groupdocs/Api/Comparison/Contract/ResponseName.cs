namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Comparison response names
    /// </summary>
    public class ResponseName
    {
        /// <summary>
        /// Name of compare file response
        /// </summary>
        public const string Compare = "comparison_compare_response";

        /// <summary>
        /// Name of document details response
        /// </summary>
        public const string DocumentDetails = "comparison_document_details_response";

        /// <summary>
        /// Name of changes response
        /// </summary>
        public const string Changes = "comparison_changes_response";

        /// <summary>
        /// Name of update changes response
        /// </summary>
        public const string UpdateChanges = "update_comparison_changes_response";

    }
}

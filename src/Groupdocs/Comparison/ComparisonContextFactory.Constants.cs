namespace Groupdocs.Comparison
{
    public static partial class ComparisonContextFactory
    {
        /// <summary>
        /// The start of the names of result files.
        /// </summary>
        public const string OUTPUT_FILE_PREFIX = "result_";

        /// <summary>
        /// The extension of Word results.
        /// </summary>
        public const string OUTPUT_FORMAT_DOCX = ".docx";

        /// <summary>
        /// The extension of HTML results.
        /// </summary>
        public const string OUTPUT_FORMAT_HTML = ".html";
    }
}

using Groupdocs.Common;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares HTML documents as Word documents: the Word conversion reads the HTML.
    /// </summary>
    internal sealed class AsposeHtmlComparison : WordsComparison
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public AsposeHtmlComparison(AsposeContext context) : base(context)
        {
        }

        /// <summary>
        /// HTML.
        /// </summary>
        public override FileType[] SupportedFormats
        {
            get { return new[] { FileType.HTML }; }
        }
    }
}

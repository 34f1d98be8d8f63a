using Groupdocs.Common;
using Groupdocs.Comparison.Common;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares HTML documents with DocumentComparer.
    /// </summary>
    internal sealed class HtmlComparison : ComparisonBase
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public HtmlComparison(Context context) : base(context)
        {
        }

        public override FileType[] SupportedFormats
        {
            get
            {
                return new[] { FileType.HTML };
            }
        }

        protected override IOperation[] GetPreparationOperations()
        {
            return new IOperation[0];
        }

        protected override IOperation[] GetComparisonOperations()
        {
            return new IOperation[0];
        }

        /// <summary>
        /// Runs DocumentComparer on the prepared documents; its report becomes the result.
        /// </summary>
        protected override IOperation[] GetMainOperations()
        {
            var task = new DocumentComparerTask(GetContext().SourcePrepared, GetContext().TargetPrepared, GetContext().ResultPrepared);
            task.SetCritical(true);
            return new IOperation[] { task };
        }

        /// <summary>
        /// Gets the changes DocumentComparer finds between the prepared documents.
        /// </summary>
        public override ChangeInfo[] GetChanges()
        {
            return new DocumentComparer(GetContext().SourcePrepared, GetContext().TargetPrepared).GetChanges();
        }
    }
}

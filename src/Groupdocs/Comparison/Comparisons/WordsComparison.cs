using Groupdocs.Common;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares Word documents.
    /// </summary>
    internal class WordsComparison : ComparisonBase
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public WordsComparison(AsposeContext context) : base(context)
        {
        }

        /// <summary>
        /// The Word formats the comparison reads.
        /// </summary>
        public override FileType[] SupportedFormats
        {
            get { return new[] { FileType.DOCX, FileType.DOCM, FileType.DOTX, FileType.DOTM, FileType.TXT }; }
        }

        /// <summary>
        /// Converts both documents to DOCX in place.
        /// </summary>
        protected override IOperation[] GetPreparationOperations()
        {
            WordConvertTask source = new WordConvertTask();
            source.SetContent(GetContext().SourcePrepared);
            WordConvertTask target = new WordConvertTask();
            target.SetContent(GetContext().TargetPrepared);
            return new IOperation[] { source, target };
        }

        /// <summary>
        /// None: the documents are compared by the main operation.
        /// </summary>
        protected override IOperation[] GetComparisonOperations()
        {
            return new IOperation[0];
        }

        /// <summary>
        /// Compares the documents into the result; a failure stops the comparison.
        /// </summary>
        protected override IOperation[] GetMainOperations()
        {
            OpenXmlComparisonTask task = new OpenXmlComparisonTask(GetContext());
            task.SetCritical(true);
            return new IOperation[] { task };
        }
    }
}

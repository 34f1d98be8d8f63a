using System.IO;
using Groupdocs.Common;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares spreadsheets.
    /// </summary>
    internal sealed class CellsComparison : ComparisonBase
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public CellsComparison(OpenXmlContext context) : base(context)
        {
        }

        public override FileType[] SupportedFormats
        {
            get
            {
                return new[] { FileType.XLSX };
            }
        }

        /// <summary>
        /// Validates both inputs; schema errors are only logged.
        /// </summary>
        protected override IOperation[] GetPreparationOperations()
        {
            return new IOperation[] { Validation(GetContext().SourcePrepared), Validation(GetContext().TargetPrepared) };
        }

        /// <summary>
        /// Has no operations: the workbooks are compared by the main operation.
        /// </summary>
        protected override IOperation[] GetComparisonOperations()
        {
            return new IOperation[0];
        }

        /// <summary>
        /// Merges both workbooks into the result.
        /// </summary>
        protected override IOperation[] GetMainOperations()
        {
            OpenXmlComparisonTask task = new OpenXmlComparisonTask(GetContext());
            task.SetCritical(true);
            return new IOperation[] { task };
        }

        private static IOperation Validation(Stream stream)
        {
            var task = new OpenXmlValidationTask();
            task.SetInputStream(stream);
            task.SetFileType(FileType.XLSX);
            return task;
        }
    }
}

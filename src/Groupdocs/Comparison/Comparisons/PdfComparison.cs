using System.IO;
using Groupdocs.Common;
using Groupdocs.Comparison.Common;
using Groupdocs.Comparison.Diffs.AsposeDiff;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares PDF documents: the result PDF (notes and a summary page) is kept in ResultPrepared,
    /// and its HTML form is written to the output file.
    /// </summary>
    internal sealed class PdfComparison : ComparisonBase
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public PdfComparison(AsposeContext context) : base(context)
        {
        }

        public override FileType[] SupportedFormats
        {
            get
            {
                return new[] { FileType.PDF };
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

        protected override IOperation[] GetMainOperations()
        {
            PdfDiffTask task = new PdfDiffTask(this.GetContext());
            task.SetCritical(true);
            return new IOperation[] { task };
        }

        /// <summary>
        /// Converts a copy of the result PDF to HTML and writes it to the output file.
        /// </summary>
        protected override IOperation[] GetFinalizationOperation()
        {
            PdfConvertTask convert = new PdfConvertTask();
            convert.SetContent(CopyResult());
            convert.SetCritical(true);
            SaveStreamToFileTask save = new SaveStreamToFileTask();
            save.SetContentStream((MemoryStream)convert.GetContent());
            save.SetDestinationPath(this.GetContext().OutputFile);
            return new IOperation[] { convert, save };
        }

        /// <summary>
        /// Lists the changes marked by colour in the result PDF.
        /// </summary>
        public override ChangeInfo[] GetChanges()
        {
            PdfChangeExtractor extractor = new PdfChangeExtractor();
            extractor.SetStream(CopyResult());
            extractor.SetCritical(true);
            return OperationExtensions.RunOperation(extractor).GetChanges().ToArray();
        }

        private MemoryStream CopyResult()
        {
            MemoryStream copy = new MemoryStream();
            this.GetContext().ResultPrepared.Position = 0;
            this.GetContext().ResultPrepared.CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Compares the prepared source and target and saves the result PDF into ResultPrepared.
        /// </summary>
        private sealed class PdfDiffTask : OperationBase
        {
            private readonly Context _context;

            public PdfDiffTask(Context context)
            {
                _context = context;
            }

            public override void Execute()
            {
                AsposePdfDiff diff = new AsposePdfDiff();
                diff.CompareDocuments(_context.SourcePrepared, _context.TargetPrepared);
                ReportProgress(90M);
                diff.Save(_context.ResultPrepared);
                ReportProgress(100M);
            }
        }
    }
}

/*
 * Handles the spreadsheet branch of the Open XML comparison: both workbooks are opened read-only
 * and merged by a SpreadsheetMerger, whose buffer becomes a new Result stream before progress is
 * reported as complete.
 */
using System.IO;
using DocumentFormat.OpenXml.Packaging;

namespace Groupdocs.Comparison.Diffs.OpenXmlDiff
{
    internal sealed partial class OpenXmlDiff
    {
        /// <summary>
        /// Merges two workbooks with SpreadsheetMerger into Result.
        /// </summary>
        private void CompareWorkbooks(Stream source, Stream target)
        {
            // Both streams are rewound so each package is read from its start.
            source.Position = 0;
            target.Position = 0;
            var merger = new SpreadsheetMerger();
            using (var document1 = SpreadsheetDocument.Open(source, false))
            using (var document2 = SpreadsheetDocument.Open(target, false))
            {
                merger.MergeWorkbooks(document1, document2);
            }

            Result = new MemoryStream();
            // This runs after the using block, once both input packages are closed.
            merger.CopyBufferTo(Result);
            if (Progress != null)
            {
                Progress(100);
            }
        }
    }
}

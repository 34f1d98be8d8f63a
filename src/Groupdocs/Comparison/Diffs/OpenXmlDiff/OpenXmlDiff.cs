using System;
using System.IO;
using Groupdocs.Common;
using Groupdocs.Engine;

namespace Groupdocs.Comparison.Diffs.OpenXmlDiff
{
    /// <summary>
    /// Compares two Open XML documents of one file type.
    /// </summary>
    internal sealed partial class OpenXmlDiff
    {
        private readonly FileType m_fileType;

        /// <summary>
        /// Creates a comparer of documents of a file type.
        /// </summary>
        public OpenXmlDiff(FileType fileType)
        {
            m_fileType = fileType;
        }

        /// <summary>
        /// Reports the progress of Compare.
        /// </summary>
        public event ProgressDelegate Progress;

        /// <summary>
        /// Gets the result of Compare.
        /// </summary>
        public Stream Result { get; private set; }

        /// <summary>
        /// Compares two documents into Result.
        /// </summary>
        public void Compare(Stream source, Stream target)
        {
            if (m_fileType == FileType.XLSX)
            {
                CompareWorkbooks(source, target);
                return;
            }

            CompareWordDocuments(source, target);
        }

        /// <summary>
        /// Compares two Word documents (from their start) into a DOCX Result, marking changed
        /// formatting too.
        /// </summary>
        private void CompareWordDocuments(Stream source, Stream target)
        {
            source.Position = 0;
            target.Position = 0;
            var diff = new Groupdocs.Comparison.Diffs.AsposeDiff.AsposeWordDiff { StyleChangesDetectionEnabled = true };
            diff.CompareDocuments(
                new Groupdocs.Comparison.Diffs.AsposeDiff.RevisedWordDocument(new Aspose.Words.Document(source), null),
                new Groupdocs.Comparison.Diffs.AsposeDiff.RevisedWordDocument(new Aspose.Words.Document(target), null));
            Result = new MemoryStream();
            diff.Save(Result);
            if (Progress != null)
            {
                Progress(100M);
            }
        }
    }
}

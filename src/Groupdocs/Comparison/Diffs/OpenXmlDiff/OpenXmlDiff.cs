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

            throw new NotImplementedException("issue 3");
        }
    }
}

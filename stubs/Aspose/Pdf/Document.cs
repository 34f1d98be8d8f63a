// Stand-in for Aspose.Pdf (not used: paid licence): a PDF document, its save formats and page rotations.
using System;
using System.IO;

namespace Aspose.Pdf
{
    /// <summary>
    /// A PDF document read from a stream or a file.
    /// </summary>
    public sealed class Document
    {
        /// <summary>
        /// Reads the whole document from a stream.
        /// </summary>
        /// <param name="stream">The PDF content.</param>
        public Document(Stream stream)
        {
            throw new NotImplementedException("issue 5");
        }

        /// <summary>
        /// Reads the document from a file.
        /// </summary>
        /// <param name="fileName">The PDF file.</param>
        public Document(string fileName)
        {
            throw new NotImplementedException("issue 5");
        }

        /// <summary>
        /// Gets the pages, indexed from 1.
        /// </summary>
        public PageCollection Pages
        {
            get
            {
                throw new NotImplementedException("issue 5");
            }
        }

        /// <summary>
        /// Writes the document as PDF.
        /// </summary>
        /// <param name="stream">The output.</param>
        public void Save(Stream stream)
        {
            throw new NotImplementedException("issue 5");
        }

        /// <summary>
        /// Writes the document in a format.
        /// </summary>
        /// <param name="stream">The output.</param>
        /// <param name="format">The format.</param>
        public void Save(Stream stream, SaveFormat format)
        {
            throw new NotImplementedException("issue 5");
        }

        /// <summary>
        /// Writes the document to a file in a format.
        /// </summary>
        /// <param name="fileName">The output file.</param>
        /// <param name="format">The format.</param>
        public void Save(string fileName, SaveFormat format)
        {
            throw new NotImplementedException("issue 5");
        }

        /// <summary>
        /// Writes the document to a file as a word-processing document.
        /// </summary>
        /// <param name="fileName">The output file.</param>
        /// <param name="options">The options of the conversion.</param>
        public void Save(string fileName, DocSaveOptions options)
        {
            throw new NotImplementedException("issue 6");
        }
    }

    /// <summary>
    /// Formats a document can be saved in.
    /// </summary>
    public enum SaveFormat
    {
        Pdf,
        Html
    }

    /// <summary>
    /// Rotations of a page.
    /// </summary>
    public enum Rotation
    {
        None,
        on90,
        on180,
        on270
    }
}

// Stand-in for the platform's Groupdocs.Engine.Documents document engine.
using System;
using System.IO;
using Groupdocs.Common;

namespace Groupdocs.Engine.Documents
{
    /// <summary>
    /// A loaded document that can be saved in another format.
    /// </summary>
    public interface IDocument : IProgressNotifier
    {
        /// <summary>
        /// Saves the document into a stream.
        /// </summary>
        void SaveAs(Stream stream, FileType type, object options);

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        void SaveAs(string path, FileType type, object options);
    }

    /// <summary>
    /// Loads documents.
    /// </summary>
    public static class DocumentsFactory
    {
        /// <summary>
        /// Loads a document, finding its format from the content.
        /// </summary>
        public static IDocument CreateDocument(Stream stream)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// Loads a document of a known format; the stream is read completely.
        /// </summary>
        public static IDocument CreateDocument(Stream stream, string path, FileType type)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}

/*
 * Holds a document to compare as an identifier, a name and its full byte content. The content is
 * read at construction, either from the file at DocumentName or from a caller's stream.
 */
using System.IO;
using System;

namespace Groupdocs.Comparison
{
    /// <summary>
    /// File to compare wrapper
    /// </summary>
    public class ComparingDocument
    {
        #region Properties

        public string DocumentId { get; private set; }

        public string DocumentName { get; private set; }

        public byte[] Content { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The name is also the path that is opened for reading, so it must point to an existing
        /// file. The file is closed once its bytes are copied.
        /// </summary>
        public ComparingDocument(string documentName)
        {
            Init(string.Empty);
            DocumentName = documentName;
            using (FileStream s = new FileStream(documentName, FileMode.Open, FileAccess.Read))
            {
                Content = ReadToEnd(s);
            }
        }

        /// <summary>
        /// Copies from the stream's current position to its end and leaves the stream open for the
        /// caller to dispose.
        /// </summary>
        public ComparingDocument(string documentName, Stream stream)
        {
            Init(string.Empty);
            DocumentName = documentName;
            Content = ReadToEnd(stream);
        }

        public ComparingDocument(string documentId, string documentName)
        {
            Init(documentId);
            DocumentName = documentName;
            using (FileStream s = new FileStream(documentName, FileMode.Open, FileAccess.Read))
            {
                Content = ReadToEnd(s);
            }
        }

        public ComparingDocument(string documentId, string documentName, Stream stream)
        {
            Init(documentId);
            DocumentName = documentName;
            Content = ReadToEnd(stream);
        }

        #endregion

        #region Helpers
        private static byte[] ReadToEnd(Stream stream)
        {
            using (MemoryStream tempStream = new MemoryStream())
            {
                stream.CopyTo(tempStream);
                tempStream.Position = 0;
                return tempStream.ToArray();
            }
        }

        private void Init(string documentId)
        {
            // A null or empty id is replaced by a new GUID written as 32 hexadecimal digits
            // without hyphens.
            DocumentId = string.IsNullOrEmpty(documentId) ? Guid.NewGuid().ToString("N") : documentId;
        }

        #endregion
    }
}

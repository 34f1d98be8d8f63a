using Aspose.Words;

namespace Groupdocs.Comparison.Diffs.AsposeDiff
{
    /// <summary>
    /// A Word document taking part in a comparison, with the name to show as its author.
    /// </summary>
    public class RevisedWordDocument
    {
        private readonly Document document;
        private readonly string author;

        /// <summary>
        /// A document and its author name; a null or empty author means the document's own
        /// properties give it.
        /// </summary>
        public RevisedWordDocument(Document document, string author)
        {
            this.document = document;
            this.author = author;
        }

        /// <summary>
        /// The document.
        /// </summary>
        public Document Document
        {
            get { return document; }
        }

        /// <summary>
        /// The author name given, or null.
        /// </summary>
        public string Author
        {
            get { return author; }
        }
    }
}

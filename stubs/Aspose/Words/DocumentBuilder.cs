// Stand-in for Aspose.Words (not used: paid licence): writes text at a cursor in a document.
using Aspose.Words.Fields;

namespace Aspose.Words
{
    /// <summary>
    /// Writes into a document at a cursor, a position between two children of a node.
    /// </summary>
    public class DocumentBuilder
    {
        private readonly Document document;
        private CompositeNode cursorParent;
        private Node cursorAfter;

        /// <summary>
        /// A builder for the document.
        /// </summary>
        public DocumentBuilder(Document doc)
        {
            document = doc;
        }

        /// <summary>
        /// Puts the cursor just after the field's end (isAfter) or just before its start.
        /// </summary>
        public void MoveToField(Field field, bool isAfter)
        {
            Node node = isAfter ? (Node)field.End : field.Start;
            cursorParent = node.ParentNode;
            cursorAfter = isAfter ? node : node.PreviousSibling;
        }

        /// <summary>
        /// Inserts the text as a new run at the cursor and puts the cursor after it.
        /// </summary>
        public void Write(string text)
        {
            cursorAfter = cursorParent.InsertAfter(new Run(document, text), cursorAfter);
        }
    }
}

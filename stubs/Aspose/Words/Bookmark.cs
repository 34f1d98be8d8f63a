// Stand-in for Aspose.Words (not used: paid licence): the two ends of a bookmark in the node tree.
namespace Aspose.Words
{
    /// <summary>
    /// Where a named bookmark starts.
    /// </summary>
    public class BookmarkStart : Node
    {
        private readonly string name;

        /// <summary>
        /// Makes a detached bookmark start owned by the document.
        /// </summary>
        public BookmarkStart(DocumentBase doc, string name)
            : base(doc)
        {
            this.name = name;
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.BookmarkStart"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.BookmarkStart; }
        }

        /// <summary>
        /// The bookmark's name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }
    }

    /// <summary>
    /// Where a named bookmark ends.
    /// </summary>
    public class BookmarkEnd : Node
    {
        private readonly string name;

        /// <summary>
        /// Makes a detached bookmark end owned by the document.
        /// </summary>
        public BookmarkEnd(DocumentBase doc, string name)
            : base(doc)
        {
            this.name = name;
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.BookmarkEnd"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.BookmarkEnd; }
        }

        /// <summary>
        /// The bookmark's name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }
    }
}

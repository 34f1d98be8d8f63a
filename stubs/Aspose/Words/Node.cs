// Stand-in for Aspose.Words (not used: paid licence): a node of the in-memory document tree.
namespace Aspose.Words
{
    /// <summary>
    /// A node of a document tree. It belongs to one document and lies under at most one parent.
    /// </summary>
    public abstract class Node
    {
        private DocumentBase document;
        private CompositeNode parentNode;
        private Node previousSibling;
        private Node nextSibling;

        /// <summary>
        /// Makes a detached node owned by the document.
        /// </summary>
        internal Node(DocumentBase doc)
        {
            document = doc;
        }

        /// <summary>
        /// The kind of the node.
        /// </summary>
        public abstract NodeType NodeType { get; }

        /// <summary>
        /// The parent, or null when the node is detached.
        /// </summary>
        public CompositeNode ParentNode
        {
            get { return parentNode; }
        }

        /// <summary>
        /// The owning document; a document owns itself.
        /// </summary>
        public DocumentBase Document
        {
            get { return document ?? (DocumentBase)this; }
        }

        /// <summary>
        /// True for nodes that can hold children.
        /// </summary>
        public virtual bool IsComposite
        {
            get { return false; }
        }

        /// <summary>
        /// The node before this one under the same parent, or null.
        /// </summary>
        public Node PreviousSibling
        {
            get { return previousSibling; }
        }

        /// <summary>
        /// The node after this one under the same parent, or null.
        /// </summary>
        public Node NextSibling
        {
            get { return nextSibling; }
        }

        /// <summary>
        /// The text of the node and all its descendants.
        /// </summary>
        public virtual string GetText()
        {
            return string.Empty;
        }

        /// <summary>
        /// Detaches the node from its parent; a detached node stays as it is.
        /// </summary>
        public void Remove()
        {
            if (parentNode != null)
            {
                parentNode.RemoveChild(this);
            }
        }

        /// <summary>
        /// Walks this node and its descendants depth-first in document order, calling the visitor's
        /// start method for each custom XML markup before going into its children.
        /// </summary>
        public void Accept(DocumentVisitor visitor)
        {
            Markup.CustomXmlMarkup markup = this as Markup.CustomXmlMarkup;
            if (markup != null)
            {
                visitor.VisitCustomXmlMarkupStart(markup);
            }
            CompositeNode composite = this as CompositeNode;
            if (composite != null)
            {
                for (Node child = composite.FirstChild; child != null; child = child.NextSibling)
                {
                    child.Accept(visitor);
                }
            }
        }

        /// <summary>
        /// A detached copy owned by the given document; composite nodes copy their children when
        /// asked to. Node kinds with data of their own copy it in their override.
        /// </summary>
        internal virtual Node Clone(bool isCloneChildren, DocumentBase owner)
        {
            Node copy = (Node)MemberwiseClone();
            copy.document = owner;
            copy.parentNode = null;
            copy.previousSibling = null;
            copy.nextSibling = null;
            return copy;
        }

        /// <summary>
        /// The next node in document order (first child, else next sibling of this node or of the
        /// nearest ancestor that has one), or null at the end.
        /// </summary>
        internal Node NextInDocument()
        {
            CompositeNode composite = this as CompositeNode;
            if (composite != null && composite.FirstChild != null)
            {
                return composite.FirstChild;
            }
            for (Node node = this; node != null; node = node.parentNode)
            {
                if (node.nextSibling != null)
                {
                    return node.nextSibling;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the links that a parent keeps for this node.
        /// </summary>
        internal void SetLinks(CompositeNode parent, Node previous, Node next)
        {
            parentNode = parent;
            previousSibling = previous;
            nextSibling = next;
        }

        /// <summary>
        /// Sets the previous-sibling link.
        /// </summary>
        internal void SetPreviousSibling(Node previous)
        {
            previousSibling = previous;
        }

        /// <summary>
        /// Sets the next-sibling link.
        /// </summary>
        internal void SetNextSibling(Node next)
        {
            nextSibling = next;
        }
    }

    /// <summary>
    /// Kinds of nodes.
    /// </summary>
    public enum NodeType
    {
        /// <summary>Any kind (a filter value, never a node's own kind).</summary>
        Any,
        Document,
        Body,
        HeaderFooter,
        Paragraph,
        Run,
        Table,
        Row,
        Cell,
        Shape,
        DrawingML,
        OfficeMath,
        StructuredDocumentTag,
        CustomXmlMarkup,
        SmartTag,
        BookmarkStart,
        BookmarkEnd,
        FieldStart,
        FieldSeparator,
        FieldEnd
    }
}

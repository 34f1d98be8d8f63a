// Stand-in for Aspose.Words (not used: paid licence): a node of the in-memory document tree that
// holds children.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Aspose.Words
{
    /// <summary>
    /// A node that holds an ordered list of child nodes.
    /// </summary>
    public abstract class CompositeNode : Node
    {
        private Node firstChild;
        private Node lastChild;

        /// <summary>
        /// Makes a detached, empty node owned by the document.
        /// </summary>
        internal CompositeNode(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public override bool IsComposite
        {
            get { return true; }
        }

        /// <summary>
        /// The first child, or null when empty.
        /// </summary>
        internal Node FirstChild
        {
            get { return firstChild; }
        }

        /// <summary>
        /// The last child, or null when empty.
        /// </summary>
        public Node LastChild
        {
            get { return lastChild; }
        }

        /// <summary>
        /// The direct children, as they are now.
        /// </summary>
        public NodeCollection ChildNodes
        {
            get { return GetChildNodes(NodeType.Any, false); }
        }

        /// <summary>
        /// The children (isDeep false) or all descendants in document order (isDeep true) of the
        /// given kind; <see cref="NodeType.Any"/> takes every kind. The collection is taken when asked
        /// for, so the tree may change while it is walked.
        /// </summary>
        public NodeCollection GetChildNodes(NodeType type, bool isDeep)
        {
            List<Node> nodes = new List<Node>();
            CollectChildNodes(type, isDeep, nodes);
            return new NodeCollection(nodes);
        }

        /// <summary>
        /// Adds the node as the last child, taking it from its old parent first.
        /// </summary>
        /// <returns>The node added.</returns>
        public Node AppendChild(Node newChild)
        {
            return InsertAfter(newChild, lastChild);
        }

        /// <summary>
        /// Puts the node just before refChild (at the end when refChild is null), taking it from its
        /// old parent first.
        /// </summary>
        /// <returns>The node inserted.</returns>
        public Node InsertBefore(Node newChild, Node refChild)
        {
            return InsertAfter(newChild, refChild == null ? lastChild : refChild.PreviousSibling);
        }

        /// <summary>
        /// Puts the node just after refChild (at the start when refChild is null), taking it from its
        /// old parent first.
        /// </summary>
        /// <returns>The node inserted.</returns>
        public Node InsertAfter(Node newChild, Node refChild)
        {
            if (newChild == refChild)
            {
                return newChild;
            }
            newChild.Remove();
            Node next = refChild == null ? firstChild : refChild.NextSibling;
            newChild.SetLinks(this, refChild, next);
            if (refChild == null)
            {
                firstChild = newChild;
            }
            else
            {
                refChild.SetNextSibling(newChild);
            }
            if (next == null)
            {
                lastChild = newChild;
            }
            else
            {
                next.SetPreviousSibling(newChild);
            }
            return newChild;
        }

        /// <summary>
        /// The position of the child among the children, or -1 when it is not a child.
        /// </summary>
        public int IndexOf(Node child)
        {
            int index = 0;
            for (Node node = firstChild; node != null; node = node.NextSibling)
            {
                if (node == child)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Detaches every child.
        /// </summary>
        public void RemoveAllChildren()
        {
            while (firstChild != null)
            {
                firstChild.Remove();
            }
        }

        /// <summary>
        /// The text of all children, one after the other.
        /// </summary>
        public override string GetText()
        {
            StringBuilder text = new StringBuilder();
            for (Node node = firstChild; node != null; node = node.NextSibling)
            {
                text.Append(node.GetText());
            }
            return text.ToString();
        }

        /// <summary>
        /// Detaches one child and joins its neighbours.
        /// </summary>
        internal void RemoveChild(Node child)
        {
            Node previous = child.PreviousSibling;
            Node next = child.NextSibling;
            if (previous == null)
            {
                firstChild = next;
            }
            else
            {
                previous.SetNextSibling(next);
            }
            if (next == null)
            {
                lastChild = previous;
            }
            else
            {
                next.SetPreviousSibling(previous);
            }
            child.SetLinks(null, null, null);
        }

        /// <summary>
        /// Copies the node, and its children when asked to.
        /// </summary>
        internal override Node Clone(bool isCloneChildren, DocumentBase owner)
        {
            CompositeNode copy = (CompositeNode)base.Clone(isCloneChildren, owner);
            copy.firstChild = null;
            copy.lastChild = null;
            if (isCloneChildren)
            {
                for (Node node = firstChild; node != null; node = node.NextSibling)
                {
                    copy.AppendChild(node.Clone(true, owner));
                }
            }
            return copy;
        }

        private void CollectChildNodes(NodeType type, bool isDeep, List<Node> nodes)
        {
            for (Node node = firstChild; node != null; node = node.NextSibling)
            {
                if (type == NodeType.Any || node.NodeType == type)
                {
                    nodes.Add(node);
                }
                CompositeNode composite = node as CompositeNode;
                if (isDeep && composite != null)
                {
                    composite.CollectChildNodes(type, true, nodes);
                }
            }
        }
    }

    /// <summary>
    /// A list of nodes taken from a tree at one moment.
    /// </summary>
    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> nodes;

        internal NodeCollection(List<Node> nodes)
        {
            this.nodes = nodes;
        }

        /// <summary>
        /// The number of nodes.
        /// </summary>
        public int Count
        {
            get { return nodes.Count; }
        }

        /// <summary>
        /// The node at the position.
        /// </summary>
        public Node this[int index]
        {
            get { return nodes[index]; }
        }

        /// <inheritdoc/>
        public IEnumerator<Node> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

// Stand-in for Aspose.Words.Fields (not used: paid licence): fields in the in-memory node tree, each
// a field start, the field code, an optional separator, the result and a field end.
using System.Collections.Generic;
using System.Text;

namespace Aspose.Words.Fields
{
    /// <summary>
    /// A field: the nodes from its start to its end in document order.
    /// </summary>
    public class Field
    {
        private readonly FieldStart start;
        private readonly FieldSeparator separator;
        private readonly FieldEnd end;

        internal Field(FieldStart start, FieldSeparator separator, FieldEnd end)
        {
            this.start = start;
            this.separator = separator;
            this.end = end;
        }

        internal FieldStart Start
        {
            get { return start; }
        }

        internal FieldEnd End
        {
            get { return end; }
        }

        /// <summary>
        /// The text shown for the field: the runs between the separator and the end, without the
        /// codes of fields nested there; empty when the field has no separator.
        /// </summary>
        public string Result
        {
            get
            {
                StringBuilder text = new StringBuilder();
                if (separator == null)
                {
                    return string.Empty;
                }
                // One entry per open nested field: true while in its code, false in its result.
                Stack<bool> nested = new Stack<bool>();
                for (Node node = separator.NextInDocument(); node != null && node != end; node = node.NextInDocument())
                {
                    if (node is FieldStart)
                    {
                        nested.Push(true);
                    }
                    else if (node is FieldSeparator && nested.Count > 0)
                    {
                        nested.Pop();
                        nested.Push(false);
                    }
                    else if (node is FieldEnd && nested.Count > 0)
                    {
                        nested.Pop();
                    }
                    else if (node is Run && !nested.Contains(true))
                    {
                        text.Append(((Run)node).Text);
                    }
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// The text of the runs between the start and the separator (or the end).
        /// </summary>
        internal string GetCode()
        {
            StringBuilder code = new StringBuilder();
            for (Node node = start.NextInDocument(); node != null && node != separator && node != end; node = node.NextInDocument())
            {
                Run run = node as Run;
                code.Append(run == null ? string.Empty : run.Text);
            }
            return code.ToString();
        }

        /// <summary>
        /// Replaces the result with one run of the text (empty for null).
        /// </summary>
        internal void SetResult(string text)
        {
            FieldSeparator from = separator;
            if (from == null)
            {
                from = (FieldSeparator)end.ParentNode.InsertBefore(new FieldSeparator(end.Document), end);
            }
            List<Node> nodes = new List<Node>();
            for (Node node = from.NextInDocument(); node != null && node != end; node = node.NextInDocument())
            {
                if (!node.IsComposite)
                {
                    nodes.Add(node);
                }
            }
            nodes.ForEach(node => node.Remove());
            from.ParentNode.InsertAfter(new Run(end.Document, text), from);
        }

        /// <summary>
        /// Removes the field start, end, and every node between them that holds no other nodes.
        /// </summary>
        public void Remove()
        {
            List<Node> nodes = new List<Node>();
            for (Node node = start; node != null; node = node.NextInDocument())
            {
                if (!node.IsComposite)
                {
                    nodes.Add(node);
                }
                if (node == end)
                {
                    break;
                }
            }
            nodes.ForEach(node => node.Remove());
        }
    }

    /// <summary>
    /// Where a field starts; its code follows.
    /// </summary>
    public class FieldStart : Node
    {
        internal FieldStart(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.FieldStart"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.FieldStart; }
        }

        /// <summary>
        /// The kind of field.
        /// </summary>
        public FieldType FieldType { get; internal set; }

        /// <summary>
        /// The field this node starts, found by walking on in document order to the matching
        /// field end past any nested fields.
        /// </summary>
        public Field GetField()
        {
            FieldSeparator separator = null;
            int depth = 0;
            for (Node node = NextInDocument(); node != null; node = node.NextInDocument())
            {
                if (node is FieldStart)
                {
                    depth++;
                }
                else if (node is FieldSeparator && depth == 0)
                {
                    separator = (FieldSeparator)node;
                }
                else if (node is FieldEnd)
                {
                    if (depth == 0)
                    {
                        return new Field(this, separator, (FieldEnd)node);
                    }
                    depth--;
                }
            }
            throw new System.InvalidOperationException("The field has no end.");
        }
    }

    /// <summary>
    /// Where a field's code ends and its result begins.
    /// </summary>
    public class FieldSeparator : Node
    {
        internal FieldSeparator(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.FieldSeparator"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.FieldSeparator; }
        }
    }

    /// <summary>
    /// Where a field ends.
    /// </summary>
    public class FieldEnd : Node
    {
        internal FieldEnd(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.FieldEnd"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.FieldEnd; }
        }
    }

    /// <summary>
    /// Kinds of fields.
    /// </summary>
    public enum FieldType
    {
        /// <summary>Any kind not listed here.</summary>
        FieldOther,
        /// <summary>A table of contents.</summary>
        FieldTOC,
        /// <summary>A hyperlink.</summary>
        FieldHyperlink
    }
}

// Stand-in for Aspose.Words.Tables (not used: paid licence): tables, rows and cells in the
// in-memory node tree.
namespace Aspose.Words.Tables
{
    /// <summary>
    /// A table; its children are rows.
    /// </summary>
    public class Table : CompositeNode
    {
        internal Table(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.Table"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.Table; }
        }
    }

    /// <summary>
    /// A table row; its children are cells.
    /// </summary>
    public class Row : CompositeNode
    {
        internal Row(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.Row"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.Row; }
        }

        /// <summary>
        /// The row's cells.
        /// </summary>
        public NodeCollection Cells
        {
            get { return GetChildNodes(NodeType.Cell, false); }
        }
    }

    /// <summary>
    /// A table cell; its children are paragraphs and tables.
    /// </summary>
    public class Cell : CompositeNode
    {
        internal Cell(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.Cell"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.Cell; }
        }
    }
}

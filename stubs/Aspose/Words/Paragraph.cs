// Stand-in for Aspose.Words (not used: paid licence): a paragraph of the in-memory document tree
// and its formatting.
using Aspose.Words.Lists;

namespace Aspose.Words
{
    /// <summary>
    /// A paragraph: runs and other inline nodes, with paragraph and list formatting.
    /// </summary>
    public class Paragraph : CompositeNode
    {
        private ParagraphFormat paragraphFormat;
        private ListFormat listFormat;

        /// <summary>
        /// Makes a detached, empty paragraph in the document's default paragraph style.
        /// </summary>
        internal Paragraph(DocumentBase doc)
            : base(doc)
        {
            paragraphFormat = new ParagraphFormat(this);
            listFormat = new ListFormat();
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.Paragraph"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.Paragraph; }
        }

        /// <summary>
        /// The paragraph formatting.
        /// </summary>
        public ParagraphFormat ParagraphFormat
        {
            get { return paragraphFormat; }
        }

        /// <summary>
        /// The list the paragraph belongs to, and its level there.
        /// </summary>
        public ListFormat ListFormat
        {
            get { return listFormat; }
        }

        /// <summary>
        /// True when the paragraph belongs to a list.
        /// </summary>
        public bool IsListItem
        {
            get { return listFormat.List != null; }
        }

        /// <summary>
        /// The runs directly in the paragraph.
        /// </summary>
        public NodeCollection Runs
        {
            get { return GetChildNodes(NodeType.Run, false); }
        }

        /// <summary>
        /// The text of the children followed by the paragraph break "\r".
        /// </summary>
        public override string GetText()
        {
            return base.GetText() + "\r";
        }

        internal override Node Clone(bool isCloneChildren, DocumentBase owner)
        {
            Paragraph copy = (Paragraph)base.Clone(isCloneChildren, owner);
            copy.paragraphFormat = paragraphFormat.Clone(copy);
            copy.listFormat = listFormat.Clone();
            return copy;
        }
    }

    /// <summary>
    /// Paragraph formatting, of a paragraph or of a paragraph style.
    /// </summary>
    public class ParagraphFormat
    {
        private Paragraph paragraph;
        private string styleName = string.Empty;

        /// <summary>
        /// Formatting of the paragraph, or of a style when paragraph is null.
        /// </summary>
        internal ParagraphFormat(Paragraph paragraph)
        {
            this.paragraph = paragraph;
        }

        /// <summary>
        /// The name of the paragraph style; empty for the default paragraph style.
        /// </summary>
        public string StyleName
        {
            get { return styleName; }
            set { styleName = value ?? string.Empty; }
        }

        /// <summary>
        /// The paragraph's style looked up by <see cref="StyleName"/> in its document, or the
        /// document's default paragraph style when there is none by that name; null for the
        /// formatting of a style.
        /// </summary>
        public Style Style
        {
            get { return paragraph == null ? null : paragraph.Document.Styles.GetParagraphStyle(styleName); }
        }

        /// <summary>Left indent in points.</summary>
        public double LeftIndent { get; set; }

        /// <summary>Right indent in points.</summary>
        public double RightIndent { get; set; }

        /// <summary>Space after the paragraph in points.</summary>
        public double SpaceAfter { get; set; }

        /// <summary>Space before the paragraph in points.</summary>
        public double SpaceBefore { get; set; }

        /// <summary>Line spacing in points.</summary>
        public double LineSpacing { get; set; }

        /// <summary>Horizontal alignment.</summary>
        public ParagraphAlignment Alignment { get; set; }

        /// <summary>True when single first or last lines are kept from standing alone on a page.</summary>
        public bool WidowControl { get; set; }

        /// <summary>True when the paragraph's lines stay on one page.</summary>
        public bool KeepTogether { get; set; }

        /// <summary>True when the paragraph stays on the page of the next one.</summary>
        public bool KeepWithNext { get; set; }

        /// <summary>
        /// A copy with the same values, belonging to the paragraph (or to a style when null).
        /// </summary>
        internal ParagraphFormat Clone(Paragraph owner)
        {
            ParagraphFormat copy = (ParagraphFormat)MemberwiseClone();
            copy.paragraph = owner;
            return copy;
        }
    }

    /// <summary>
    /// Horizontal alignments of a paragraph.
    /// </summary>
    public enum ParagraphAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }
}

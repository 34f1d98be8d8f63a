// Stand-in for Aspose.Words (not used: paid licence): a run of text with one character formatting.
namespace Aspose.Words
{
    /// <summary>
    /// A run of text with one character formatting.
    /// </summary>
    public class Run : Node
    {
        private string text;
        private Font font = new Font();

        /// <summary>
        /// Makes a detached run owned by the document.
        /// </summary>
        public Run(DocumentBase doc, string text)
            : base(doc)
        {
            SetText(text);
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.Run"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.Run; }
        }

        /// <summary>
        /// The text; never null.
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// The author of the tracked revision the run belongs to, or null when it is none.
        /// </summary>
        internal string RevisionAuthor { get; set; }

        /// <summary>
        /// True when the tracked revision deletes the run, false when it inserts it.
        /// </summary>
        internal bool IsDeleteRevision { get; set; }

        internal void SetText(string value)
        {
            text = value ?? string.Empty;
        }

        /// <summary>
        /// The character formatting.
        /// </summary>
        public Font Font
        {
            get { return font; }
        }

        /// <summary>
        /// The run's text.
        /// </summary>
        public override string GetText()
        {
            return text;
        }

        internal override Node Clone(bool isCloneChildren, DocumentBase owner)
        {
            Run copy = (Run)base.Clone(isCloneChildren, owner);
            copy.font = font.Clone();
            return copy;
        }
    }
}

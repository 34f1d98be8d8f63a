// Stand-in for Aspose.Words.Markup (not used: paid licence): a smart tag around inline nodes.
namespace Aspose.Words.Markup
{
    /// <summary>
    /// A smart tag: a named element wrapping runs of a paragraph.
    /// </summary>
    internal class SmartTag : CompositeNode
    {
        internal SmartTag(DocumentBase doc, string element)
            : base(doc)
        {
            Element = element;
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.SmartTag"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.SmartTag; }
        }

        /// <summary>
        /// The element name.
        /// </summary>
        internal string Element { get; private set; }
    }
}

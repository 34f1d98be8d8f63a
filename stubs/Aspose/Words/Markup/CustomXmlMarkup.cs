// Stand-in for Aspose.Words.Markup (not used: paid licence): custom XML markup, a named element
// with properties wrapping nodes of the in-memory tree.
using System.Collections;
using System.Collections.Generic;

namespace Aspose.Words.Markup
{
    /// <summary>
    /// A custom XML element wrapping its child nodes, placed at one level of the document.
    /// </summary>
    public class CustomXmlMarkup : CompositeNode
    {
        private readonly MarkupLevel level;
        private string element = string.Empty;
        private CustomXmlPropertyCollection properties = new CustomXmlPropertyCollection();

        /// <summary>
        /// Makes a detached, empty markup owned by the document.
        /// </summary>
        public CustomXmlMarkup(DocumentBase doc, MarkupLevel level)
            : base(doc)
        {
            this.level = level;
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.CustomXmlMarkup"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.CustomXmlMarkup; }
        }

        /// <summary>
        /// Where the markup sits: among inline nodes, blocks, rows or cells.
        /// </summary>
        public MarkupLevel Level
        {
            get { return level; }
        }

        /// <summary>
        /// The element name.
        /// </summary>
        public string Element
        {
            get { return element; }
            set { element = value; }
        }

        /// <summary>
        /// The element's properties.
        /// </summary>
        public CustomXmlPropertyCollection Properties
        {
            get { return properties; }
        }

        internal override Node Clone(bool isCloneChildren, DocumentBase owner)
        {
            CustomXmlMarkup copy = (CustomXmlMarkup)base.Clone(isCloneChildren, owner);
            copy.properties = new CustomXmlPropertyCollection();
            foreach (CustomXmlProperty property in properties)
            {
                copy.properties.Add(property);
            }
            return copy;
        }
    }

    /// <summary>
    /// Where a custom XML markup sits.
    /// </summary>
    public enum MarkupLevel
    {
        /// <summary>Among the inline nodes of a paragraph.</summary>
        Inline,
        /// <summary>Among paragraphs and tables.</summary>
        Block,
        /// <summary>Among the rows of a table.</summary>
        Row,
        /// <summary>Among the cells of a row.</summary>
        Cell
    }

    /// <summary>
    /// A named value of a custom XML markup.
    /// </summary>
    public class CustomXmlProperty
    {
        private readonly string name;
        private readonly string uri;
        private readonly string value;

        /// <summary>
        /// A property with its name, namespace URI and value.
        /// </summary>
        public CustomXmlProperty(string name, string uri, string value)
        {
            this.name = name;
            this.uri = uri;
            this.value = value;
        }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The namespace URI; empty for none.
        /// </summary>
        public string Uri
        {
            get { return uri; }
        }

        /// <summary>
        /// The value.
        /// </summary>
        public string Value
        {
            get { return value; }
        }
    }

    /// <summary>
    /// The properties of a custom XML markup, in the order they were added.
    /// </summary>
    public class CustomXmlPropertyCollection : IEnumerable<CustomXmlProperty>
    {
        private readonly List<CustomXmlProperty> properties = new List<CustomXmlProperty>();

        /// <summary>
        /// The first property with the name, or null.
        /// </summary>
        public CustomXmlProperty this[string name]
        {
            get { return properties.Find(property => property.Name == name); }
        }

        /// <summary>
        /// Adds the property at the end.
        /// </summary>
        public void Add(CustomXmlProperty property)
        {
            properties.Add(property);
        }

        /// <inheritdoc/>
        public IEnumerator<CustomXmlProperty> GetEnumerator()
        {
            return properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

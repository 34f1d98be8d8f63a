// Stand-in for Aspose.Words (not used: paid licence): the named styles of a document.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Aspose.Words
{
    /// <summary>
    /// A named style of a document: character styles have a font, paragraph styles a font and a
    /// paragraph format.
    /// </summary>
    public class Style
    {
        private readonly string name;
        private readonly StyleType type;
        private readonly Font font;
        private readonly ParagraphFormat paragraphFormat;

        internal Style(StyleType type, string name, Font font, ParagraphFormat paragraphFormat)
        {
            this.type = type;
            this.name = name;
            this.font = font;
            this.paragraphFormat = paragraphFormat;
        }

        /// <summary>
        /// The name, unique in its document.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The kind of style.
        /// </summary>
        internal StyleType Type
        {
            get { return type; }
        }

        /// <summary>
        /// The character formatting.
        /// </summary>
        public Font Font
        {
            get { return font; }
        }

        /// <summary>
        /// The paragraph formatting; null for character styles.
        /// </summary>
        public ParagraphFormat ParagraphFormat
        {
            get { return paragraphFormat; }
        }
    }

    /// <summary>
    /// The styles of a document, in the order they were added. The first paragraph style is the
    /// default one: paragraphs whose style name is not found use it.
    /// </summary>
    public class StyleCollection : IEnumerable<Style>
    {
        /// <summary>
        /// The name of the default paragraph style every new document has.
        /// </summary>
        internal const string DefaultParagraphStyleName = "Normal";

        private readonly List<Style> styles = new List<Style>();

        internal StyleCollection()
        {
            Add(StyleType.Paragraph, DefaultParagraphStyleName);
        }

        /// <summary>
        /// The style with the name (compared ordinally), or null.
        /// </summary>
        public Style this[string name]
        {
            get { return styles.Find(style => style.Name == name); }
        }

        /// <summary>
        /// Adds an empty style. When the document already has a style of that name, that style is
        /// returned instead.
        /// </summary>
        public Style Add(StyleType type, string name)
        {
            Style style = this[name];
            if (style == null)
            {
                style = new Style(type, name, new Font(), type == StyleType.Paragraph ? new ParagraphFormat(null) : null);
                styles.Add(style);
            }
            return style;
        }

        /// <summary>
        /// Adds a copy of a style, usually from another document. When the name is taken, the copy
        /// gets the name followed by "_" and the first number that makes it unique.
        /// </summary>
        /// <returns>The copy.</returns>
        public Style AddCopy(Style source)
        {
            string name = source.Name;
            for (int i = 1; this[name] != null; i++)
            {
                name = source.Name + "_" + i.ToString(CultureInfo.InvariantCulture);
            }
            ParagraphFormat paragraphFormat = null;
            if (source.ParagraphFormat != null)
            {
                paragraphFormat = source.ParagraphFormat.Clone(null);
            }
            Style copy = new Style(source.Type, name, source.Font == null ? null : source.Font.Clone(), paragraphFormat);
            styles.Add(copy);
            return copy;
        }

        /// <summary>
        /// The paragraph style with the name, or the default paragraph style when there is none.
        /// </summary>
        internal Style GetParagraphStyle(string name)
        {
            Style style = this[name];
            if (style != null && style.Type == StyleType.Paragraph)
            {
                return style;
            }
            return styles.Find(s => s.Type == StyleType.Paragraph);
        }

        /// <summary>
        /// Removes the styles for which the condition holds.
        /// </summary>
        internal void RemoveAll(System.Predicate<Style> match)
        {
            styles.RemoveAll(match);
        }

        /// <inheritdoc/>
        public IEnumerator<Style> GetEnumerator()
        {
            return styles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Kinds of styles.
    /// </summary>
    public enum StyleType
    {
        Paragraph,
        Character
    }
}

// Stand-in for Aspose.Pdf.Generator (not used: paid licence): a text paragraph of a generated PDF.
namespace Aspose.Pdf.Generator
{
    /// <summary>
    /// A paragraph of text.
    /// </summary>
    public sealed class Text
    {
        /// <summary>
        /// Makes a paragraph.
        /// </summary>
        /// <param name="content">The text.</param>
        public Text(string content)
        {
            Content = content;
        }

        internal string Content { get; }

        /// <summary>
        /// Gets the text's format.
        /// </summary>
        public TextInfo TextInfo { get; } = new TextInfo();

        /// <summary>
        /// Gets the paragraph's margins.
        /// </summary>
        public MarginInfo Margin { get; } = new MarginInfo();
    }

    /// <summary>
    /// The format of a text.
    /// </summary>
    public sealed class TextInfo
    {
        /// <summary>
        /// Gets or sets the alignment.
        /// </summary>
        public AlignmentType Alignment { get; set; }

        /// <summary>
        /// Gets or sets the font size, in points.
        /// </summary>
        public float FontSize { get; set; }

        /// <summary>
        /// Gets or sets the colour.
        /// </summary>
        public Color Color { get; set; }
    }

    /// <summary>
    /// Horizontal alignments.
    /// </summary>
    public enum AlignmentType
    {
        Left,
        Center
    }

    /// <summary>
    /// A colour given by a name or "#RRGGBB".
    /// </summary>
    public sealed class Color
    {
        /// <summary>
        /// Makes a colour.
        /// </summary>
        /// <param name="name">A colour name or "#RRGGBB".</param>
        public Color(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }
}

// Stand-in for Aspose.Pdf.Text (not used: paid licence): text pieces of a page with position and colour.
using System.Collections.Generic;

namespace Aspose.Pdf.Text
{
    /// <summary>
    /// Collects the text fragments of a page, in document order.
    /// </summary>
    public sealed class TextFragmentAbsorber
    {
        /// <summary>
        /// Gets the fragments collected so far.
        /// </summary>
        public List<TextFragment> TextFragments { get; } = new List<TextFragment>();
    }

    /// <summary>
    /// A piece of text drawn in one colour.
    /// </summary>
    public sealed class TextFragment
    {
        internal TextFragment(string text, Position position, Rectangle rectangle, TextFragmentState textState)
        {
            Text = text;
            Position = position;
            Rectangle = rectangle;
            TextState = textState;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets where the text starts.
        /// </summary>
        public Position Position { get; }

        /// <summary>
        /// Gets the box of the text.
        /// </summary>
        public Rectangle Rectangle { get; }

        /// <summary>
        /// Gets the text's state.
        /// </summary>
        public TextFragmentState TextState { get; }
    }

    /// <summary>
    /// The start of a text on its page.
    /// </summary>
    public sealed class Position
    {
        internal Position(double xIndent)
        {
            XIndent = xIndent;
        }

        /// <summary>
        /// Gets the x of the start.
        /// </summary>
        public double XIndent { get; }
    }

    /// <summary>
    /// The state a text is drawn with.
    /// </summary>
    public sealed class TextFragmentState
    {
        internal TextFragmentState(Color foregroundColor)
        {
            ForegroundColor = foregroundColor;
        }

        /// <summary>
        /// Gets the fill colour of the text.
        /// </summary>
        public Color ForegroundColor { get; }
    }
}

// Stand-in for Aspose.Pdf.InteractiveFeatures.Annotations (not used: paid licence): highlight notes on a page.
using System.Collections.Generic;

namespace Aspose.Pdf.InteractiveFeatures.Annotations
{
    /// <summary>
    /// A highlight note over a rectangle of a page. Making one does not add it to the page.
    /// </summary>
    public sealed class HighlightAnnotation
    {
        /// <summary>
        /// Makes a note for a page.
        /// </summary>
        /// <param name="page">The page the note is meant for.</param>
        /// <param name="rect">The highlighted rectangle.</param>
        public HighlightAnnotation(Page page, Rectangle rect)
        {
            Page = page;
            Rect = rect;
        }

        internal Page Page { get; }

        internal Rectangle Rect { get; }

        /// <summary>
        /// Gets or sets the colour.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Gets or sets the title (author).
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Contents { get; set; }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        public AnnotationFlags Flags { get; set; }
    }

    /// <summary>
    /// Flags of a note, with their PDF bit values.
    /// </summary>
    public enum AnnotationFlags
    {
        NoView = 32
    }

    /// <summary>
    /// The notes added to a page.
    /// </summary>
    public sealed class AnnotationCollection
    {
        private readonly List<HighlightAnnotation> _annotations = new List<HighlightAnnotation>();

        /// <summary>
        /// Appends a note.
        /// </summary>
        /// <param name="annotation">The note.</param>
        public void Add(HighlightAnnotation annotation)
        {
            _annotations.Add(annotation);
        }
    }
}

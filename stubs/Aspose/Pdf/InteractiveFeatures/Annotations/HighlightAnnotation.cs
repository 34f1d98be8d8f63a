// Stand-in for Aspose.Pdf.InteractiveFeatures.Annotations (not used: paid licence): highlight notes on a page.
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;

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
            Rect = rect;
        }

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

        /// <summary>
        /// Adds the notes to a PDF page as highlight annotations.
        /// </summary>
        internal void WriteTo(PdfPage page)
        {
            foreach (HighlightAnnotation annotation in _annotations)
            {
                Rectangle r = annotation.Rect;
                System.Drawing.Color color = annotation.Color.ToRgb();
                Note note = new Note(page.Owner);
                note.Rectangle = new PdfRectangle(new XPoint(r.LLX, r.LLY), new XPoint(r.URX, r.URY));
                note.Elements["/QuadPoints"] = new PdfArray(page.Owner, new[] { r.LLX, r.URY, r.URX, r.URY, r.LLX, r.LLY, r.URX, r.LLY }.Select(v => new PdfReal(v)).ToArray());
                note.Color = XColor.FromArgb(color.R, color.G, color.B);
                note.Title = annotation.Title;
                note.Subject = annotation.Subject;
                note.Contents = annotation.Contents;
                note.Flags = (PdfAnnotationFlags)annotation.Flags;
                page.Annotations.Add(note);
            }
        }

        private sealed class Note : PdfAnnotation
        {
            internal Note(PdfDocument document) : base(document)
            {
                Elements.SetName("/Subtype", "/Highlight");
            }
        }
    }
}

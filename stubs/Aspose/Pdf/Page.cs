// Stand-in for Aspose.Pdf (not used: paid licence): the pages of a PDF document.
using System.Collections.Generic;
using System.Linq;
using Aspose.Pdf.InteractiveFeatures.Annotations;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using UglyToad.PdfPig.Content;

namespace Aspose.Pdf
{
    /// <summary>
    /// One page of a document.
    /// </summary>
    public sealed class Page
    {
        private readonly Document _document;
        private readonly int _number;

        internal Page(Document document, PdfPage page, int number)
        {
            _document = document;
            _number = number;
            List<byte> content = new List<byte>();
            foreach (PdfContent stream in page.Contents)
            {
                content.AddRange(stream.Stream.UnfilteredValue);
                content.Add((byte)'\n');
            }
            Contents = new OperatorCollection(ContentParser.Parse(content.ToArray()));
            Resources = new Resources(page.Elements.GetDictionary("/Resources"));
            Rotate = (Rotation)((page.Rotate % 360 + 360) % 360 / 90);
            PdfRectangle box = page.MediaBox;
            MediaBox = new Rectangle(box.X1, box.Y1, box.X2, box.Y2);
            Rect = MediaBox;
            Annotations = new AnnotationCollection();
        }

        /// <summary>
        /// Gets the operators of the page's content, in stream order.
        /// </summary>
        public OperatorCollection Contents { get; }

        /// <summary>
        /// Gets the page's resources.
        /// </summary>
        public Resources Resources { get; }

        /// <summary>
        /// Gets the annotations added to the page.
        /// </summary>
        public AnnotationCollection Annotations { get; }

        /// <summary>
        /// Gets the page's rotation.
        /// </summary>
        public Rotation Rotate { get; }

        /// <summary>
        /// Gets the unrotated media box.
        /// </summary>
        public Rectangle MediaBox { get; }

        /// <summary>
        /// Gets the page's rectangle.
        /// </summary>
        public Rectangle Rect { get; }

        /// <summary>
        /// Collects the text fragments of the page into the absorber.
        /// </summary>
        /// <param name="absorber">The absorber to fill.</param>
        public void Accept(Text.TextFragmentAbsorber absorber)
        {
            // A fragment is a run of letters of one show-text operator in one colour; the null ends the last run.
            List<Letter> run = new List<Letter>();
            foreach (Letter letter in _document.GetTextPage(_number).Letters.Concat(new Letter[] { null }))
            {
                if (run.Count > 0 && (letter == null || letter.TextSequence != run[0].TextSequence || !letter.Color.ToRGBValues().Equals(run[0].Color.ToRGBValues())))
                {
                    var rgb = run[0].Color.ToRGBValues();
                    absorber.TextFragments.Add(new Text.TextFragment(
                        string.Concat(run.Select(l => l.Value)),
                        new Text.Position(run[0].StartBaseLine.X),
                        new Rectangle(run.Min(l => l.GlyphRectangle.Left), run.Min(l => l.GlyphRectangle.Bottom), run.Max(l => l.GlyphRectangle.Right), run.Max(l => l.GlyphRectangle.Top)),
                        new Text.TextFragmentState(new Color(rgb.Item1, rgb.Item2, rgb.Item3))));
                    run.Clear();
                }
                run.Add(letter);
            }
        }

        /// <summary>
        /// Writes the replaced operators of the page and of its forms, and the added notes, into a page
        /// of a copy of the document as read.
        /// </summary>
        internal void WriteTo(PdfPage page)
        {
            if (Contents.Changed)
            {
                page.Contents.Elements.Clear();
                page.Contents.AppendContent().CreateStream(ContentParser.Write(Contents));
            }
            for (int i = 1; i <= Resources.Forms.Count; i++)
            {
                Resources.Forms[i].WriteTo(page.Elements.GetDictionary("/Resources").Elements.GetDictionary("/XObject"));
            }
            Annotations.WriteTo(page);
        }
    }

    /// <summary>
    /// The pages of a document, indexed from 1.
    /// </summary>
    public sealed class PageCollection
    {
        private readonly IList<Page> _pages;

        internal PageCollection(IList<Page> pages)
        {
            _pages = pages;
        }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        public int Count
        {
            get
            {
                return _pages.Count;
            }
        }

        /// <summary>
        /// Gets a page by its number, starting at 1.
        /// </summary>
        /// <param name="number">The page number.</param>
        public Page this[int number]
        {
            get
            {
                return _pages[number - 1];
            }
        }
    }
}

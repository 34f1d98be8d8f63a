// Stand-in for Aspose.Pdf (not used: paid licence): the pages of a PDF document.
using System;
using System.Collections.Generic;
using Aspose.Pdf.InteractiveFeatures.Annotations;

namespace Aspose.Pdf
{
    /// <summary>
    /// One page of a document.
    /// </summary>
    public sealed class Page
    {
        internal Page(OperatorCollection contents, Resources resources, Rotation rotate, Rectangle mediaBox, Rectangle rect)
        {
            Contents = contents;
            Resources = resources;
            Rotate = rotate;
            MediaBox = mediaBox;
            Rect = rect;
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
            throw new NotImplementedException("issue 5");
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

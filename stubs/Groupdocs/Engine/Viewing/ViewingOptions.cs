// Stand-in for the platform's viewer engine (Groupdocs.Engine.Viewing): how pages are rendered
// as images.
namespace Groupdocs.Engine.Viewing
{
    /// <summary>
    /// How the pages of a document are rendered as images.
    /// </summary>
    public class ViewingOptions
    {
        /// <summary>
        /// Gets or sets whether a page keeps its aspect ratio when scaled to the width.
        /// </summary>
        public bool KeepAspectRatio { get; set; }

        /// <summary>
        /// Gets or sets whether pages are rendered from a PDF made of the document.
        /// </summary>
        public bool UsePdf { get; set; }

        /// <summary>
        /// Gets or sets whether that PDF is split into one file per page.
        /// </summary>
        public bool SplitPdf { get; set; }

        /// <summary>
        /// Gets or sets the image width; null for the page's own.
        /// </summary>
        public int? Width { get; set; }

        /// <summary>
        /// Gets or sets the image quality; null for the default.
        /// </summary>
        public int? Quality { get; set; }

        /// <summary>
        /// Gets or sets whether images older than the document are rendered again.
        /// </summary>
        public bool CheckFileDateTime { get; set; }

        /// <summary>
        /// Gets or sets the index of the first page to render.
        /// </summary>
        public int? FirstPage { get; set; }

        /// <summary>
        /// Gets or sets how many pages to render; null for all.
        /// </summary>
        public int? PageCount { get; set; }

        /// <summary>
        /// Gets or sets whether a missing document yields no pages instead of an error.
        /// </summary>
        public bool IgnoreDocumentAbsence { get; set; }

        /// <summary>
        /// Gets or sets whether rendered files go to the custom temporary storage.
        /// </summary>
        public bool SaveToCustomTempStorage { get; set; }
    }
}

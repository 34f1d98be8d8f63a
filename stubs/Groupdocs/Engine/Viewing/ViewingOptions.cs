// Stand-in for the platform's viewer engine (Groupdocs.Engine.Viewing): how pages are rendered
// as images.
namespace Groupdocs.Engine.Viewing
{
    /// <summary>
    /// How the pages of a document are rendered as images. The controller sets them; this plain
    /// engine reads only the width, the page range and the absence flag and ignores the rest.
    /// </summary>
    public class ViewingOptions
    {
        public bool KeepAspectRatio { get; set; }

        public bool UsePdf { get; set; }

        public bool SplitPdf { get; set; }

        /// <summary>
        /// Gets or sets the image width; null for the page's own.
        /// </summary>
        public int? Width { get; set; }

        public int? Quality { get; set; }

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

        public bool SaveToCustomTempStorage { get; set; }
    }
}

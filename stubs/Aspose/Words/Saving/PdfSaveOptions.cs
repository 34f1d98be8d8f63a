// Stand-in for Aspose.Words.Saving (not used: paid licence): options for writing a document as PDF.
namespace Aspose.Words.Saving
{
    /// <summary>
    /// Options for <see cref="Document.Save(System.IO.Stream, PdfSaveOptions)"/>.
    /// </summary>
    public class PdfSaveOptions
    {
        private readonly OutlineOptions outlineOptions = new OutlineOptions();

        /// <summary>
        /// What the PDF outline holds.
        /// </summary>
        public OutlineOptions OutlineOptions
        {
            get { return outlineOptions; }
        }
    }

    /// <summary>
    /// What a PDF outline holds.
    /// </summary>
    public class OutlineOptions
    {
        /// <summary>
        /// The outline level of the entries made for bookmarks; 0 for no entries.
        /// </summary>
        public int DefaultBookmarksOutlineLevel { get; set; }
    }
}

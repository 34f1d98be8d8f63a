// Stand-in for Aspose.Pdf (not used: paid licence): options of the PDF to word-processing conversion.
namespace Aspose.Pdf
{
    /// <summary>
    /// Options of saving a PDF document as a word-processing document.
    /// </summary>
    public sealed class DocSaveOptions
    {
        /// <summary>
        /// Ways of recognising the page layout.
        /// </summary>
        public enum RecognitionMode
        {
            Flow
        }

        /// <summary>
        /// Output formats.
        /// </summary>
        public enum DocFormat
        {
            DocX
        }

        /// <summary>
        /// Gets or sets how the layout is recognised.
        /// </summary>
        public RecognitionMode Mode { get; set; }

        /// <summary>
        /// Gets or sets how near, relative to the font size, two text pieces must be to join.
        /// </summary>
        public float RelativeHorizontalProximity { get; set; }

        /// <summary>
        /// Gets or sets the output format.
        /// </summary>
        public DocFormat Format { get; set; }

        /// <summary>
        /// Gets or sets whether bullets are recognised.
        /// </summary>
        public bool RecognizeBullets { get; set; }
    }
}

// Stand-in for Aspose.Pdf (not used: paid licence): options of the PDF to word-processing conversion.
namespace Aspose.Pdf
{
    /// <summary>
    /// Options of saving a PDF document as a word-processing document; accepted, not used.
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
        /// The layout recognition mode; accepted, not used.
        /// </summary>
        public RecognitionMode Mode { get; set; }

        /// <summary>
        /// The proximity at which text pieces join; accepted, not used.
        /// </summary>
        public float RelativeHorizontalProximity { get; set; }

        /// <summary>
        /// The output format; accepted, not used (always DOCX).
        /// </summary>
        public DocFormat Format { get; set; }

        /// <summary>
        /// Whether bullets are recognised; accepted, not used.
        /// </summary>
        public bool RecognizeBullets { get; set; }
    }
}

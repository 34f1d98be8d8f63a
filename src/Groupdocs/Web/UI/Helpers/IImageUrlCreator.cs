using Groupdocs.Engine.Viewing;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Makes the URLs of a document's page images.
    /// </summary>
    public interface IImageUrlCreator
    {
        /// <summary>
        /// Makes the URLs of a range of pages.
        /// </summary>
        string[] GetImageUrlsInternal(string path, int startingPageNumber, int pageCount, int? pageWidth, int? quality, bool usePdf,
            string watermarkText, int? watermarkColor, WatermarkPosition? watermarkPosition, float? watermarkFontSize,
            bool useHtmlBasedEngine, bool supportPageRotation);
    }
}

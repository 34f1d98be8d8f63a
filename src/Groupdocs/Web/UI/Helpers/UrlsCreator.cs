using System;
using Groupdocs.Engine.Viewing;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Makes page image URLs without a request.
    /// </summary>
    public interface IUrlsCreator
    {
        /// <summary>
        /// Makes the URLs of a range of pages.
        /// </summary>
        string[] GetImageUrlsInternal(string path, int startingPageNumber, int pageCount, int? pageWidth, int? quality, bool usePdf,
            string watermarkText, int? watermarkColor, WatermarkPosition watermarkPosition, float watermarkFontSize,
            bool useHtmlBasedEngine, bool supportPageRotation);
    }

    /// <summary>
    /// Makes page image URLs without a request.
    /// </summary>
    public class UrlsCreator : IUrlsCreator
    {
        /// <inheritdoc />
        public string[] GetImageUrlsInternal(string path, int startingPageNumber, int pageCount, int? pageWidth, int? quality, bool usePdf,
            string watermarkText, int? watermarkColor, WatermarkPosition watermarkPosition, float watermarkFontSize,
            bool useHtmlBasedEngine, bool supportPageRotation)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}

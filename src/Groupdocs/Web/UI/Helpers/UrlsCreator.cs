using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web;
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
    /// Makes page image URLs without a request: URLs of the viewer's GetDocumentPageImage action
    /// under the application's path, with the values given (null ones left out).
    /// </summary>
    public class UrlsCreator : IUrlsCreator
    {
        /// <summary>
        /// The URL of the viewer's actions, under the application's path.
        /// </summary>
        public const string ViewerPath = "document-viewer";

        /// <inheritdoc />
        public string[] GetImageUrlsInternal(string path, int startingPageNumber, int pageCount, int? pageWidth, int? quality, bool usePdf,
            string watermarkText, int? watermarkColor, WatermarkPosition watermarkPosition, float watermarkFontSize,
            bool useHtmlBasedEngine, bool supportPageRotation)
        {
            var urls = new string[pageCount];
            for (int i = 0; i < pageCount; i++)
            {
                object[] values =
                {
                    "path", path, "pageIndex", startingPageNumber + i, "width", pageWidth, "quality", quality, "usePdf", usePdf,
                    "watermarkText", watermarkText, "watermarkColor", watermarkColor, "watermarkPosition", watermarkPosition,
                    "watermarkFontSize", watermarkFontSize, "useHtmlBasedEngine", useHtmlBasedEngine, "rotate", supportPageRotation
                };
                NameValueCollection query = HttpUtility.ParseQueryString(string.Empty);
                for (int k = 0; k < values.Length; k += 2)
                {
                    if (values[k + 1] != null)
                    {
                        query[(string)values[k]] = Convert.ToString(values[k + 1], CultureInfo.InvariantCulture);
                    }
                }

                urls[i] = (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/') + "/" + ViewerPath + "/GetDocumentPageImage?" + query;
            }

            return urls;
        }
    }
}

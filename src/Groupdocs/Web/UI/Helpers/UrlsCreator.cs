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
    /// under the application's path.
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
                NameValueCollection query = HttpUtility.ParseQueryString(string.Empty);
                query["path"] = path;
                query["pageIndex"] = (startingPageNumber + i).ToString(CultureInfo.InvariantCulture);
                query["width"] = pageWidth.HasValue ? pageWidth.Value.ToString(CultureInfo.InvariantCulture) : null;
                query["quality"] = quality.HasValue ? quality.Value.ToString(CultureInfo.InvariantCulture) : null;
                query["usePdf"] = usePdf.ToString();
                query["watermarkText"] = watermarkText;
                query["watermarkColor"] = watermarkColor.HasValue ? watermarkColor.Value.ToString(CultureInfo.InvariantCulture) : null;
                query["watermarkPosition"] = watermarkPosition.ToString();
                query["watermarkFontSize"] = watermarkFontSize.ToString(CultureInfo.InvariantCulture);
                query["useHtmlBasedEngine"] = useHtmlBasedEngine.ToString();
                query["rotate"] = supportPageRotation.ToString();
                urls[i] = (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/') + "/" + ViewerPath + "/GetDocumentPageImage?" + query;
            }

            return urls;
        }
    }
}

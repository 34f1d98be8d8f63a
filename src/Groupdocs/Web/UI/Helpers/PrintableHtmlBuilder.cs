using System;
using System.Linq;
using System.Web;
using Groupdocs.Engine.Viewing;
using Groupdocs.Web.UI.Properties;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Builds the printable page of a document.
    /// </summary>
    public interface IPrintableHtmlBuilder
    {
        /// <summary>
        /// Builds the printable page from the document's HTML.
        /// </summary>
        string CreateScriptForHtmlPrint(string path, Func<string, int, int, string[]> createPngFilePaths, string html, string displayName);

        /// <summary>
        /// Builds the printable page from the document's page images.
        /// </summary>
        string CreateScriptForHtmlPrint(string path, IImageUrlCreator imageUrlCreator);

        /// <summary>
        /// Builds the printable page from the document's page images, with a title and a watermark.
        /// </summary>
        string CreateScriptForImagesPrint(string path, IImageUrlCreator imageUrlCreator, string displayName, string watermarkText,
            int? watermarkColor, WatermarkPosition watermarkPosition, float watermarkFontSize);
    }

    /// <summary>
    /// Builds the printable page of a document: a page titled with the display name that opens the
    /// print dialog, holding the document's HTML or an image per page (3 pages at most unlicensed,
    /// as the viewer shows).
    /// </summary>
    public class PrintableHtmlBuilder : IPrintableHtmlBuilder
    {
        /// <inheritdoc />
        public string CreateScriptForHtmlPrint(string path, Func<string, int, int, string[]> createPngFilePaths, string html, string displayName)
        {
            return string.Format(Resources.PrintablePage, HttpUtility.HtmlEncode(displayName), html);
        }

        /// <inheritdoc />
        public string CreateScriptForHtmlPrint(string path, IImageUrlCreator imageUrlCreator)
        {
            return CreateScriptForImagesPrint(path, imageUrlCreator, null, null, null, WatermarkPosition.Diagonal, 0);
        }

        /// <inheritdoc />
        public string CreateScriptForImagesPrint(string path, IImageUrlCreator imageUrlCreator, string displayName, string watermarkText,
            int? watermarkColor, WatermarkPosition watermarkPosition, float watermarkFontSize)
        {
            var finder = new RootPathFinder();
            int pageCount = new ViewingServiceCreator().GetViewingService(finder.GetRootStoragePath(), finder.GetCachePath())
                .GeneratePageImages(path, new ViewingOptions { PageCount = 0 });
            if (!new LicenseChecker().CheckPiracy())
            {
                pageCount = Math.Min(pageCount, 3);
            }

            string[] urls = imageUrlCreator.GetImageUrlsInternal(path, 0, pageCount, null, null, true, watermarkText, watermarkColor,
                watermarkPosition, watermarkFontSize, false, false);
            return string.Format(Resources.PrintablePage, HttpUtility.HtmlEncode(displayName),
                string.Concat(urls.Select(url => "<img style=\"display:block;width:100%\" src=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"/>")));
        }
    }
}

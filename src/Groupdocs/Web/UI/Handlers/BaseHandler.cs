using System.Web;
using Groupdocs.Engine.Viewing;

namespace Groupdocs.Web.UI.Handlers
{
    /// <summary>
    /// Page work shared by the viewer's request handlers.
    /// </summary>
    public class BaseHandler
    {
        /// <summary>
        /// Initializes a handler.
        /// </summary>
        /// <param name="context">The request; null outside a handler.</param>
        public BaseHandler(HttpContextBase context)
        {
        }

        /// <summary>
        /// Renders one page of a document as a PNG image, width 0 meaning the page's own; the plain
        /// engine draws no watermark.
        /// </summary>
        public byte[] GetDocumentPageImage(IEditingService editingService, string path, int pageIndex, int width, int? quality, bool usePdf,
            string watermarkText, int? watermarkColor, WatermarkPosition watermarkPosition, float watermarkFontSize, bool useHtmlBasedEngine, bool rotate)
        {
            return editingService.GetPageImage(path, pageIndex, width > 0 ? width : (int?)null, rotate);
        }

        /// <summary>
        /// Rotates a shown page (pageNumber: index from 0) by rotationAmount degrees and returns its new rotation.
        /// </summary>
        public int RotatePage(IEditingService editingService, string path, int pageNumber, int rotationAmount, object customStorageProvider)
        {
            return editingService.RotatePage(path, pageNumber, rotationAmount);
        }
    }
}

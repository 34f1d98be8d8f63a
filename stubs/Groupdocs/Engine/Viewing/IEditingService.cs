// Stand-in for the platform's viewer engine (Groupdocs.Engine.Viewing): what the viewer
// controller and its page handler ask of it.
using System;

namespace Groupdocs.Engine.Viewing
{
    /// <summary>
    /// Renders the documents of a storage for the viewer: pages as images or HTML, and the files
    /// around them.
    /// </summary>
    public interface IEditingService
    {
        /// <summary>
        /// Renders pages of a document as HTML and returns the document's page count.
        /// </summary>
        int GenerateHtmlViaPdf(string path, Func<string, int, int, string[]> createPngFilePaths, string pageImageUrl, string resourceUrl,
            int? firstPage, int? pageCount, bool usePngImages, bool convertWordDocumentsCompletely, bool ignoreDocumentAbsence, bool saveToCustomTempStorage);

        /// <summary>
        /// Renders pages of a document as images and returns the document's page count; 0 when
        /// it has no content.
        /// </summary>
        int GeneratePageImages(string path, ViewingOptions options);

        /// <summary>
        /// Gets the HTML of a rendered page.
        /// </summary>
        string GetPageHtml(string path, int pageIndex);

        /// <summary>
        /// Gets the CSS of a document rendered as HTML.
        /// </summary>
        string GetDocumentCss(string path);

        /// <summary>
        /// Gets the script that describes a document to the client.
        /// </summary>
        string GenerateJavaScriptDescription(string path, bool useHtmlBasedEngine, bool imagesWithoutPdf, bool saveToCustomTempStorage);

        /// <summary>
        /// Gets a file that a document's HTML refers to; null when there is none.
        /// </summary>
        byte[] GetResourceForHtml(string documentPath, string resourcePath, bool relativeToOriginal);

        /// <summary>
        /// Gets the path of a document's PDF; null when none was made.
        /// </summary>
        string GetPathToPdfFile(string path);

        /// <summary>
        /// Gets the path of a PDF of the document that opens the print dialog.
        /// </summary>
        string GetPdfWithPrintDialog(string path);

        /// <summary>
        /// Moves a shown page of a document (positions from 0).
        /// </summary>
        void ReorderPage(string path, int oldPosition, int newPosition);

        /// <summary>
        /// Turns a shown page (index from 0) by an amount of degrees and returns its rotation.
        /// </summary>
        int RotatePage(string path, int pageIndex, int rotationAmount);

        /// <summary>
        /// Gets the PNG of a shown page (index from 0) at a width (null for the page's own),
        /// turned by its rotation when rotate is set.
        /// </summary>
        byte[] GetPageImage(string path, int pageIndex, int? width, bool rotate);

        /// <summary>
        /// Gets the page image URLs of a document kept in a storage other than the file system.
        /// </summary>
        string[] GetPageImageUrlsOnThirdPartyStorage(string path, int pageCount, int? quality, int? width, int? height, bool usePdf);
    }
}

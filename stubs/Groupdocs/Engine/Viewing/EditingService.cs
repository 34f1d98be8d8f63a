// Stand-in for the platform's viewer engine (Groupdocs.Engine.Viewing): renders the documents
// under a storage root.
using System;

namespace Groupdocs.Engine.Viewing
{
    /// <summary>
    /// The viewer engine over the documents under a storage root, with its rendered files in a
    /// cache folder.
    /// </summary>
    public class EditingService : IEditingService
    {
        private readonly string rootStoragePath;
        private readonly string cachePath;

        /// <summary>
        /// Initializes the engine with its cache in the storage root.
        /// </summary>
        /// <param name="rootStoragePath">The storage root.</param>
        public EditingService(string rootStoragePath)
            : this(rootStoragePath, rootStoragePath)
        {
        }

        /// <summary>
        /// Initializes the engine.
        /// </summary>
        /// <param name="rootStoragePath">The storage root.</param>
        /// <param name="cachePath">The folder of the rendered files.</param>
        public EditingService(string rootStoragePath, string cachePath)
        {
            this.rootStoragePath = rootStoragePath;
            this.cachePath = cachePath;
        }

        /// <inheritdoc />
        public int GenerateHtmlViaPdf(string path, Func<string, int, int, string[]> createPngFilePaths, string pageImageUrl, string resourceUrl,
            int? firstPage, int? pageCount, bool usePngImages, bool convertWordDocumentsCompletely, bool ignoreDocumentAbsence, bool saveToCustomTempStorage)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public int GeneratePageImages(string path, ViewingOptions options)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetPageHtml(string path, int pageIndex)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetDocumentCss(string path)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GenerateJavaScriptDescription(string path, bool useHtmlBasedEngine, bool imagesWithoutPdf, bool saveToCustomTempStorage)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public byte[] GetResourceForHtml(string documentPath, string resourcePath, bool relativeToOriginal)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetPathToPdfFile(string path)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetPdfWithPrintDialog(string path)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public void ReorderPage(string path, int oldPosition, int newPosition)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string[] GetPageImageUrlsOnThirdPartyStorage(string path, int pageCount, int? quality, int? width, int? height, bool usePdf)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}

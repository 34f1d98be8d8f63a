using System;
using Groupdocs.Engine.Viewing;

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
    /// Builds the printable page of a document.
    /// </summary>
    public class PrintableHtmlBuilder : IPrintableHtmlBuilder
    {
        /// <inheritdoc />
        public string CreateScriptForHtmlPrint(string path, Func<string, int, int, string[]> createPngFilePaths, string html, string displayName)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string CreateScriptForHtmlPrint(string path, IImageUrlCreator imageUrlCreator)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string CreateScriptForImagesPrint(string path, IImageUrlCreator imageUrlCreator, string displayName, string watermarkText,
            int? watermarkColor, WatermarkPosition watermarkPosition, float watermarkFontSize)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}

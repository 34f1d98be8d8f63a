namespace Groupdocs.Web.UI.Properties
{
    /// <summary>
    /// The viewer's texts, formats and names. A format's placeholders are the arguments its
    /// callers pass, in order.
    /// </summary>
    internal static class Resources
    {
        #region Log formats

        /// <summary>Log line: root storage path {0}, cache path {1}.</summary>
        internal const string RootPathCache = "Root storage path: {0}; cache path: {1}";

        /// <summary>Log line: root {0}, cache {1}, folder {2}.</summary>
        internal const string LoadFileBrowserTreeData = "LoadFileBrowserTreeData. Root: {0}; cache: {1}; path: {2}";

        /// <summary>Log line: root {0}, cache {1}, document {2}.</summary>
        internal const string ViewDocument = "ViewDocument. Root: {0}; cache: {1}; path: {2}";

        /// <summary>Log line: root {0}, cache {1}, document {2}.</summary>
        internal const string GetImageUrls = "GetImageUrls. Root: {0}; cache: {1}; path: {2}";

        /// <summary>Log line: root {0}, cache {1}, document {2}.</summary>
        internal const string DocumentPageHtml = "GetDocumentPageHtml. Root: {0}; cache: {1}; path: {2}";

        /// <summary>Log line: root {0}, cache {1}, document {2}, resource {3}.</summary>
        internal const string ResourceForHtml = "GetResourceForHtml. Root: {0}; cache: {1}; document: {2}; resource: {3}";

        /// <summary>Log line: root {0}, cache {1}, document {2}.</summary>
        internal const string DocumentHTML = "GetPrintableHtml. Root: {0}; cache: {1}; path: {2}";

        /// <summary>Log line: no document path was given.</summary>
        internal const string PathIsNotDefined = "The document path is not defined.";

        #endregion

        #region Embedded resource names

        /// <summary>Manifest name of an embedded client file: {0} is its path with '.' for '/'.</summary>
        private const string ClientFiles = "Groupdocs.Comparison.GroupdocsComparison.{0}";

        /// <summary>Manifest name of a viewer script: {0} is its path with '.' for '/'.</summary>
        internal const string GroupdocsResourceScriptFormat = ClientFiles;

        /// <summary>Manifest name of a viewer stylesheet: {0} is its path with '.' for '/'.</summary>
        internal const string GroupdocsViewerResourcesCss = ClientFiles;

        /// <summary>Manifest name of a viewer image: {0} is its path with '.' for '/'.</summary>
        internal const string FullResourcesNameFormat = ClientFiles;

        /// <summary>Manifest name of a viewer font: {0} is its file name.</summary>
        internal const string FontsResourcesNameFormat = ClientFiles;

        #endregion

        #region Texts shown to the user

        /// <summary>Error of a document without content.</summary>
        internal const string ContentDoesntExist = "The document has no content or does not exist.";

        /// <summary>Answer when a requested file does not exist.</summary>
        internal const string FileDoesntExist = "The file does not exist.";

        /// <summary>Where to get the full version: {0} is the product.</summary>
        internal const string DownloadLink = "Get the full version of {0} to view every page.";

        /// <summary>Page shown past the unlicensed views: {0} is how many views are allowed.</summary>
        internal const string ViewCountExceededHtml = "<div class=\"page unlicensed\"><p>This unlicensed viewer has reached its limit of {0} views.</p></div>";

        /// <summary>Page shown in place of the pages past the second: {0} is the download text.</summary>
        internal const string NotMoreThan2PagesHtml = "<div class=\"page unlicensed\"><p>This unlicensed viewer shows 2 pages only.</p><p>{0}</p></div>";

        /// <summary>Printable page: title {0}, pages {1}; it opens the print dialog.</summary>
        internal const string PrintablePage = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><title>{0}</title></head><body onload=\"window.print()\">{1}</body></html>";

        #endregion

        #region HTTP and file names

        /// <summary>JSONP answer: callback {0} called with the JSON {1}.</summary>
        internal const string JsonpCallbackFormat = "{0}({1})";

        /// <summary>The folder of a document's HTML resources.</summary>
        internal const string HtmlResourcesFolder = "resources";

        /// <summary>The printable HTML of a document, inside the resources folder.</summary>
        internal const string PrintableHtml = "printable.html";

        /// <summary>Content type of stylesheets.</summary>
        internal const string CssMime = "text/css";

        /// <summary>Content type of file downloads.</summary>
        internal const string DefaultMimeType = "application/octet-stream";

        /// <summary>The cookie set when a download starts.</summary>
        internal const string FileLoadingCookieName = "fileDownload";

        /// <summary>The value of that cookie.</summary>
        internal const string FileLoadingCookieValue = "true";

        /// <summary>The request header of a conditional request.</summary>
        internal const string IfModifiedSince = "If-Modified-Since";

        #endregion
    }
}

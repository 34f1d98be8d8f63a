/*
 * Serves an MVC web document viewer: actions list storage folders, prepare documents as page
 * images or HTML, return single pages, printable markup, embedded scripts, styles, images and
 * fonts, and stream original or converted files. Rendering and page operations go through one
 * editing service built in the constructor from the root storage and cache folders, while helpers
 * decide licensing limits, storage provider and whether a request section is enabled. ViewDocument
 * is the entry call: it renders the document and returns the page count plus absolute URLs that
 * the client later calls back, such as GetDocumentPageImage, GetDocumentPageHtml, GetPrintableHtml
 * and GetResourceForHtml. Most JSON actions share GetMethodArgumentContentResult, which wraps POST
 * replies in a callback and sends other replies as JSON. Embedded resource actions first run
 * CheckCacheAndUpdateIfRequired and stop with 304 when the client copy is current.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using Groupdocs.Engine.Viewing;
using Groupdocs.Threading;
using Groupdocs.Web.Helpers;
using Groupdocs.Web.Helpers.JSON;
using Groupdocs.Web.UI.ActionFilters;
using Groupdocs.Web.UI.EventHandling;
using Groupdocs.Web.UI.Handlers;
using Groupdocs.Web.UI.Helpers;
using Groupdocs.Web.UI.Properties;
using StructureMap;
using Groupdocs.Engine;

namespace Groupdocs.Web.UI.Controllers
{
    /// <summary>
    /// GroupDocs controller which is doing GroupDocs viewer calls
    /// </summary>
	[AllowCrossDomain]
    public class GroupdocsViewerController : Controller, IImageUrlCreator
    {
        /// <summary>
        /// Service that renders, caches and edits documents; it is bound to the root storage and
        /// cache folders at construction, so every action that reads pages, HTML, resources or PDFs
        /// goes through this one instance.
        /// </summary>
        private readonly IEditingService _editingService;
        private readonly IFileBrowserListCreator _fileBrowserListCreator;

        /// <summary>
        /// Root and cache paths are read once in the constructor; the log messages in each action
        /// query the root path finder again instead of using these copies.
        /// </summary>
        private readonly string _rootStorageFolder;
        private readonly string _cacheFolder;
        private readonly IEmbeddedResourceManager _embeddedResourceManager;
        private readonly ILicenseChecker _licenseChecker;
        private readonly IUsageTracker _usageTracker;
        private readonly IViewCounter _viewCountProvider;
        private readonly IApplicationPathFinder _applicationPathFinder;
        private readonly IPrintableHtmlBuilder _scriptCreator;
        private readonly IHelper _helper;
        private readonly IUrlsCreator _urlsCreator;
        private readonly IContentFilter _contentFilter;
        private readonly IViewingServiceCreator _viewingServiceCreator;
        private readonly Logger _logger;

        /// <summary>
        /// Kept after construction so OnException and the debug messages can report the current
        /// root and cache paths.
        /// </summary>
        private IRootPathFinder _rootPathFinder;
        private IEventPublisher _eventPublisher;

        /// <summary>
        /// Builds all collaborators directly rather than receiving them, so only the root path
        /// finder can be swapped; the storage and cache folders it reports decide where documents
        /// are read from and where rendered output is cached.
        /// </summary>
        public GroupdocsViewerController(IRootPathFinder rootPathFinder)
        {
            _rootPathFinder = rootPathFinder;
            _rootStorageFolder = _rootPathFinder.GetRootStoragePath();
            _cacheFolder = _rootPathFinder.GetCachePath();
            this._viewingServiceCreator = new ViewingServiceCreator();
            _editingService = this._viewingServiceCreator.GetViewingService(_rootStorageFolder, _cacheFolder);
            _fileBrowserListCreator = new FileBrowserListCreator(_rootStorageFolder);
            _embeddedResourceManager = new EmbeddedResourceManager();
            _licenseChecker = new LicenseChecker();
            _usageTracker = new UsageTracker();
            _viewCountProvider = new ViewCounter();
            _applicationPathFinder = new ApplicationPathFinder();
            _scriptCreator = new PrintableHtmlBuilder();
            this._urlsCreator = new UrlsCreator();
            this._helper = new Helper();
            this._contentFilter = new ContentFilter();
            this._logger = new Logger(_rootPathFinder.GetLogFilePath());
            this._eventPublisher = new EventDispatcher();
            
            // Application-wide settings are applied again each time a controller instance is
            // created, which in MVC means once per request.
            ApplicationSettings applicationSettings = new ApplicationSettings();
            applicationSettings.ConfigureAspose(true);
        }

        /// <summary>
        /// Default constructor used by the MVC controller factory; it chains to the main
        /// constructor with a new RootPathFinder.
        /// </summary>
        public GroupdocsViewerController()
            : this(new RootPathFinder())
        {
        }

        /// <summary>
        /// Only logs the root and cache paths followed by the exception; ExceptionHandled is not
        /// set, so MVC still treats the exception as unhandled and the normal error response
        /// follows.
        /// </summary>
        protected override void OnException(ExceptionContext filterContext)
        {
            string debugMessage = String.Format(Resources.RootPathCache, _rootPathFinder.GetRootStoragePath(), _rootPathFinder.GetCachePath());
            this._logger.LogMessage(debugMessage);
            this._logger.LogException(filterContext.Exception);
        }

        /// <summary>
        /// Loads the file browser tree data.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post | HttpVerbs.Options)]
        public ActionResult LoadFileBrowserTreeData(string path, int pageIndex = 0, int pageSize = -1,
            string orderBy = null, bool orderAsc = true, string filter = null, string fileTypes = null, bool extended = false, string callback = null)
        {
            var debugMessage = String.Format(Resources.LoadFileBrowserTreeData, _rootPathFinder.GetRootStoragePath(), _rootPathFinder.GetCachePath(), path);
            this._logger.LogMessage(debugMessage);

            // When the viewer section is disabled the action answers with an empty body instead of
            // data.
            if (!_helper.IsRequestHandlingEnabled(WebUtils.GroupDocsViewerSectionName))
            {
                return new EmptyResult();
            }

            FileBrowserTreeDataJS fileBrowserTreeData = _fileBrowserListCreator.GetFileBrowserList(path, pageIndex,
                pageSize, orderBy, orderAsc, filter, fileTypes, extended);

            // A null listing is turned into a tree with an empty node array, so the client always
            // receives a nodes collection.
            var treeData = fileBrowserTreeData ?? (new FileBrowserTreeDataJS { nodes = new JsTreeNode[] {} });

            return GetMethodArgumentContentResult(treeData, callback, true);
        }

        /// <summary>
        /// Views the document.
        /// </summary>
        /// <param name="guid">The path.</param>
        /// <param name="useHtmlBasedEngine">if set to <c>true</c> [use HTML based engine].</param>
        /// <param name="usePngImagesForHtmlBasedEngine">if set to <c>true</c> [use PNG images for HTML based engine].</param>
        /// <param name="count">The count.</param>
        /// <param name="width">The width.</param>
        /// <param name="quality">The quality.</param>
        /// <returns></returns>
		[AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post | HttpVerbs.Options)]
        public ActionResult ViewDocument(string guid,
                                        bool useHtmlBasedEngine = false, bool usePngImagesForHtmlBasedEngine = false,
                                        int? count = null, int? width = null, int? quality = null, bool usePdf = true,
                                        int? preloadPagesCount = null, bool convertWordDocumentsCompletely = false,
                                        string fileDisplayName = null,
                                        string watermarkText = null, int? watermarkColor = null, WatermarkPosition watermarkPosition = WatermarkPosition.Diagonal, float watermarkFontSize = 0,
                                        bool ignoreDocumentAbsence = false, bool supportPageRotation = false, string callback = null)
        {
            // The guid parameter carries the document path relative to the storage root, not an
            // identifier.
            var path = guid;
            var debugMessage = String.Format(Resources.ViewDocument, _rootPathFinder.GetRootStoragePath(), _rootPathFinder.GetCachePath(), path);
            this._logger.LogMessage(debugMessage);
            var pageCount = 0;
            var piracyCheck = _licenseChecker.CheckPiracy();
            int? maximumPreloadPagesCount = null;
            // For storage other than the file system the preload limit is dropped entirely, so the
            // engine prepares pages without a page cap.
            if (_helper.GetStorageProvider() != StorageProvider.FileSystem)
            {
                preloadPagesCount = null;
            }
			// A lifted comparison with null is false, so only a positive preload count becomes the
			// limit; zero or negative leaves it null.
			if (preloadPagesCount > 0 && preloadPagesCount.HasValue)
			{
			    maximumPreloadPagesCount = preloadPagesCount;
			}

            // Without a license the preload limit is capped at 2 pages: null becomes 2, 5 becomes
            // 2, while 1 stays 1.
            if (!piracyCheck)
            {
                if (!maximumPreloadPagesCount.HasValue || maximumPreloadPagesCount > 2)
                {
                    maximumPreloadPagesCount = 2;
                }
            }
            var urlHelper = new UrlHelper(ControllerContext.RequestContext);

            // Absolute URLs of the GetPageImage action passed to the HTML engine; the isSignature
            // flag is the only difference between them, and the second is also returned to the
            // client as htmlResourceUrl.
            var returnGroupdocsViewerPage = CreateAbsoluteUrl(urlHelper.Action("GetPageImage", new { guid = path, isSignature = false, orderBy = "asc" }));
            var returnDocumentSignaturePreview =
                CreateAbsoluteUrl(urlHelper.Action(
                    "GetPageImage", new { guid = path, isSignature = true, orderBy = "asc" }));
               
            // A configured custom storage provider makes the engine save its temporary output
            // there instead of the local cache.
            var hasCustomTempFolder = _helper.GetCustomStorageProvider() != null;
            try
            {
                // Rendering always starts at the first page here; later pages are requested
                // through GetImageUrls or GetDocumentPageHtml.
                int? firstPage = 0;
                if (useHtmlBasedEngine)
                {
                    // The HTML path converts through PDF and uses CreatePngFilePath as a callback
                    // to learn the image names embedded in each generated page.
                    pageCount = _editingService.GenerateHtmlViaPdf(path, CreatePngFilePath, returnGroupdocsViewerPage,
                        returnDocumentSignaturePreview, firstPage, maximumPreloadPagesCount, usePngImagesForHtmlBasedEngine,
                        convertWordDocumentsCompletely, ignoreDocumentAbsence, hasCustomTempFolder);
                }
                else
                {
                    // Image path: aspect ratio is kept, file timestamps are checked so a changed
                    // source is re-rendered, and PageCount limits how many pages are prepared now.
                    var viewingOptions = new ViewingOptions()
                    {
                        KeepAspectRatio = true,
                        UsePdf = usePdf,
                        SplitPdf = false,
                        Width = width,
                        Quality = quality,
                        CheckFileDateTime = true,
                        FirstPage = firstPage,
                        PageCount = maximumPreloadPagesCount,
                        IgnoreDocumentAbsence = ignoreDocumentAbsence,
                        SaveToCustomTempStorage = hasCustomTempFolder
                    };
                    pageCount = _editingService.GeneratePageImages(path, viewingOptions);
                }
            }
            catch (ViewingException e)
            {
                // Only ViewingException is turned into a JSON error with success false; any other
                // exception leaves the action and reaches OnException.
                return GetMethodArgumentContentResult(new { success = false, error = e.Message }, callback, true);
            }

            // A zero page count means nothing was rendered, for example when a missing document
            // was ignored, and is reported as an error instead of an empty viewer.
            if (pageCount == 0)
            {
                var json = new
                {
                    success = false,
                    error = Resources.ContentDoesntExist,
                };

                return GetMethodArgumentContentResult(json, callback, true);
            }

            // Unlicensed viewing reports at most 3 pages: 10 becomes 3 and 2 stays 2.
            if (!piracyCheck)
            {
                pageCount = pageCount <= 3 ? pageCount : 3;
                _viewCountProvider.IsViewCountAllowed();
            }

            string loadScript = null; 

            var fileName = Path.GetFileName(path);

            string[] pageUrls = null;
            // The display name is URL encoded into the printable URLs; GetPrintableHtml decodes it
            // back before use.
            var encodedName = Server.UrlEncode(fileDisplayName);
            // Both printable URLs target the same action and differ only in useHtmlBasedEngine;
            // loadScript is the HTML-engine variant.
            var printableUrl = CreateAbsoluteUrl(urlHelper.Action("GetPrintableHTML", new { path = path, displayName = encodedName, useHtmlBasedEngine = false }));
            loadScript = CreateAbsoluteUrl(urlHelper.Action("GetPrintableHTML", new { path = path, displayName = encodedName, useHtmlBasedEngine = true }));
            var saveScriptUrl = CreateAbsoluteUrl(urlHelper.Action("GetSaveScript", new { path = path }));

            string html = null;
            string css = null;
            if (useHtmlBasedEngine)
            {
                // Unlicensed HTML viewing past the allowed view count gets placeholder markup and
                // no styles in place of the first page.
                if (!piracyCheck && !_viewCountProvider.IsViewCountAllowed())
                {
                    html = _helper.UnlicensedViewCountExceededHtmlContents(_viewCountProvider.IsViewCountAllowed());
                    css = string.Empty;
                }
                else
                {
                    // Only page 0 is sent inline; other pages are fetched later through
                    // GetDocumentPageHtml.
                    html = _editingService.GetPageHtml(path, 0);
                    css = _editingService.GetDocumentCss(path);
                }
            }
            else
            {
                // count caps how many page URLs are built: count 5 with 3 pages gives 3 URLs, and
                // a null count gives one URL per page.
                pageUrls = GetImageUrlsInternal(path, 0, Math.Min(count ?? pageCount, pageCount),  width, quality, usePdf, watermarkText, watermarkColor, watermarkPosition, watermarkFontSize, useHtmlBasedEngine, supportPageRotation);
            }
            // The third argument is true only for the image engine with PDF conversion turned off.
            string javaScriptDescription = _editingService.GenerateJavaScriptDescription(path, useHtmlBasedEngine,
                                                                                        !useHtmlBasedEngine && !usePdf,
                                                                                        hasCustomTempFolder);
            var ext = Path.GetExtension(path);
            var result = new
                {
                    signedBy = string.Empty,
                    guid = path,
                    documentType = CollectionHelpers.ArrayFirstOrDefault(Common.TypesMapper.GetDocumentTypes(ext)).ToString(),
                    fileType = Common.TypesMapper.GetFileType(ext).ToString(),
                    pageCount,
                    printableUrl,
                    loadScript,
                    name = fileName,
                    pageUrls,
                    signatureFieldsData = string.Empty,
                    piracyCheck,
                    saveScriptUrl,
                    html,
                    css,
                    javaScriptDescription,
                    htmlResourceUrl = useHtmlBasedEngine ? returnDocumentSignaturePreview : null,
                };

            // The opened event is raised only after rendering succeeded; the error returns above
            // skip it.
            _eventPublisher.Publish(new DocumentOpenedEvent(path));

            return GetMethodArgumentContentResult(result, callback, true);
        }

        /// <summary>
        /// Gets the image urls.
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <param name="firstPage">The starting page number.</param>
        /// <param name="pageCount">The page count.</param>
        /// <param name="dimension">The page width.</param>
        /// <param name="quality">The quality.</param>
        /// <returns></returns>
		[AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post | HttpVerbs.Options)]
		public ActionResult GetImageUrls(string guid, string dimension, string token, int firstPage = 0, int pageCount = 0,
                                        int? quality = null, bool usePdf = true, string watermarkText = null,
                                        int? watermarkColor = null, WatermarkPosition watermarkPosition = WatermarkPosition.Diagonal,
                                        float watermarkFontSize = 0, bool useHtmlBasedEngine = false, bool supportPageRotation = false, string callback = null)
        {
            var path = guid;
            var debugMessage = String.Format(Resources.GetImageUrls, _rootPathFinder.GetRootStoragePath(), _rootPathFinder.GetCachePath(), path);
            this._logger.LogMessage(debugMessage);
            double pageWidth;
            // The last character of dimension is dropped before parsing, so "800x" gives 800; the
            // value must be at least one character long, and text that does not parse yields an
            // empty result.
            var result = double.TryParse(dimension.Substring(0, dimension.Length - 1), out pageWidth);
            if (!result)
            {
                return new EmptyResult();
            }

            // The parsed width is truncated to an integer; a null URL array is sent as null rather
            // than an object with an empty urls list.
            var pages = GetImageUrlsInternal(path, firstPage, pageCount, (int) pageWidth, quality, usePdf, watermarkText, watermarkColor, watermarkPosition, watermarkFontSize, useHtmlBasedEngine, supportPageRotation);
            var urls = pages == null ? null : new { urls = pages };

            return GetMethodArgumentContentResult(urls, callback, true);
        }

        public ActionResult GetDocumentPageImage(string path, int pageIndex, int width = 0,
            int? quality = null, bool usePdf = true, string watermarkText = null, int? watermarkColor = null, WatermarkPosition watermarkPosition = WatermarkPosition.Diagonal,
            float watermarkFontSize = 0, bool useHtmlBasedEngine = false, bool rotate = false)
        {
            // Rendering for a single page is delegated to BaseHandler with the shared editing
            // service; the image bytes are always sent as PNG.
            var handler = new BaseHandler(null);
            var data = handler.GetDocumentPageImage(_editingService, path, pageIndex, width,
                quality, usePdf, watermarkText, watermarkColor, watermarkPosition, watermarkFontSize, useHtmlBasedEngine, rotate);

            return File(data, "image/png");
        }

        /// <summary>
        /// Returns document markup to display page inside container.
        /// </summary>
        public ActionResult GetDocumentPageHtml(string path, int pageIndex, bool usePngImages)
        {
            var debugMessage = String.Format(Resources.DocumentPageHtml, _rootPathFinder.GetRootStoragePath(), _rootPathFinder.GetCachePath(), path);
            this._logger.LogMessage(debugMessage);
            // Pages are generated one at a time here, so the custom storage flag must be passed
            // again on each request.
            var hasCustomTempFolder = _helper.GetCustomStorageProvider() != null;

            string html = string.Empty;
            var piracyCheck = _licenseChecker.CheckPiracy();

            // Licensed users get any page, unlicensed users only page indexes up to 1; the page is
            // generated alone (count 1) with Word conversion off and document absence ignored,
            // then its HTML is read back.
            if (piracyCheck || pageIndex <= 1)
            {
                UrlHelper urlHelper = new UrlHelper(ControllerContext.RequestContext);

                // Unlike ViewDocument, the first image URL carries no isSignature value, leaving
                // it to the action's default.
                var returnGroupdocsViewerPage =
                    CreateAbsoluteUrl(urlHelper.Action("GetPageImage", new { guid = path, orderBy = "asc" }));
                var returnDocumentSignaturePreview =
                    CreateAbsoluteUrl(urlHelper.Action(
                        "GetPageImage", new { guid = path, isSignature = true, orderBy = "asc" }));

                _editingService.GenerateHtmlViaPdf(path, CreatePngFilePath, returnGroupdocsViewerPage,
                    returnDocumentSignaturePreview, pageIndex, 1, usePngImages, false, true, hasCustomTempFolder);
                html = _editingService.GetPageHtml(path, pageIndex);
            }
            else if (!_viewCountProvider.IsViewCountAllowed())
            {
                html = _helper.UnlicensedViewCountExceededHtmlContents(_viewCountProvider.IsViewCountAllowed());
            }
            else if (pageIndex >= 2)
            {
                string downloadLink = string.Format(Resources.DownloadLink, AssemblyConstants.Product);
                html = _helper.UnlicensedNotMoreThan2PagesHtmlContents(downloadLink);
            }

            return Content(html, "text/html");
        }

        /// <summary>
        /// Returns resource which is used inside document markup.
        /// </summary>
        public ActionResult GetResourceForHtml(string documentPath, string resourcePath, bool relativeToOriginal = false)
        {
            var debugMessage = String.Format(Resources.ResourceForHtml, _rootPathFinder.GetRootStoragePath(), _rootPathFinder.GetCachePath(), documentPath, resourcePath);
            this._logger.LogMessage(debugMessage);
            
            // A resource relative to the original document is used as given after URL decoding;
            // otherwise only the file name is kept and placed in the HTML resources folder, so
            // "a/b/img.png" becomes that folder plus "img.png".
            if (relativeToOriginal)
            {
                resourcePath = Server.UrlDecode(resourcePath);
            }
            else
            {
                var file = Path.GetFileName(resourcePath);
                resourcePath = Path.Combine(Resources.HtmlResourcesFolder, file);
            }

            byte[] data = _editingService.GetResourceForHtml(documentPath, resourcePath, relativeToOriginal);

            // A resource the service cannot find gives an empty response rather than a 404.
            if (data == null)
            {
                return new EmptyResult();    
            }

            // The MIME type is derived from the resource file name after the path rewrite above.
            return File(data, _helper.GetImageMimeTypeFromFilename(resourcePath));
        }

        public ActionResult GetScript(string name)
        {
            // A non-null result here is the 304 reply and ends the action before the resource is
            // loaded.
            ActionResult checkResult = CheckCacheAndUpdateIfRequired();
            if (checkResult != null)
            {
                return checkResult;
            }

            // Slashes become dots to form the embedded resource name, so "lib/viewer.js" is looked
            // up as "lib.viewer.js" inside the format.
            string resourceName = string.Format(Resources.GroupdocsResourceScriptFormat, name.Replace('/', '.'));

            string script = _embeddedResourceManager.GetTextResource(resourceName);

            var result = new JavaScriptResult { Script = script};

            return result;
        }

        public ActionResult GetCss(string name)
        {
            ActionResult checkResult = CheckCacheAndUpdateIfRequired();
            if (checkResult != null)
            {
                return checkResult;
            }

            // Same slash-to-dot mapping as scripts, under the CSS resource name format.
            string resourceName = string.Format(Resources.GroupdocsViewerResourcesCss, name.Replace('/', '.'));

            string css = _embeddedResourceManager.GetTextResource(resourceName);

            return Content(css, Resources.CssMime);
        }

        public ActionResult GetEmbeddedImage(string name)
        {
            ActionResult checkResult = CheckCacheAndUpdateIfRequired();
            if (checkResult != null)
            {
                return checkResult;
            }

            // A missing embedded image gives 404; the MIME type is taken from the requested name.
            var resourceName = string.Format(Resources.FullResourcesNameFormat, name.Replace('/', '.'));
            var data = _embeddedResourceManager.GetBinaryResource(resourceName);
            if (data == null) return HttpNotFound();
            var mimeType = _helper.GetImageMimeTypeFromFilename(name);

            return File(data, mimeType);
        }

        public ActionResult GetFont(string name) 
        {
            ActionResult checkResult = CheckCacheAndUpdateIfRequired();
            if (checkResult != null)
            {
                return checkResult;
            }

            // Unlike scripts, styles and images, font names are inserted without replacing
            // slashes.
            var resourceName = string.Format(Resources.FontsResourcesNameFormat, name);
            var data = _embeddedResourceManager.GetBinaryResource(resourceName);
            if (data == null) return HttpNotFound();
            var mimeType = _helper.GetFontMimeType(name);

            return File(data, mimeType);
        }

        public ActionResult GetFile(string path, bool getPdf = false, string displayName = null)
        {
            // Downloads are governed by the interface file section instead of the viewer section.
            if (!_helper.IsRequestHandlingEnabled(WebUtils.InterfaceFileSectionName))
            {
                return new EmptyResult();
            }

            // Display names arrive URL encoded, as produced by ViewDocument, and are decoded once
            // here.
            if (!String.IsNullOrEmpty(displayName))
            {
                displayName = Server.UrlDecode(displayName);            
            }

            string file;
            // For a PDF request the display name defaults to the source file name; if the cache
            // holds a converted PDF its extension is switched, so "report.docx" becomes
            // "report.pdf".
            if (getPdf)
            {
                if (String.IsNullOrEmpty(displayName))
                {
                    displayName = Path.GetFileName(path);
                }
                file = _editingService.GetPathToPdfFile(path);

                //Get path from staorage? if path doesn't defined in cache
                if (file == null)
                {
                    // No cached PDF: the original document is served under the unchanged display
                    // name.
                    file = GetStorageFilePath(path);
                }
                else
                {
                    displayName = Path.ChangeExtension(displayName, ".pdf");
                }
            }
            else
            {
                file = GetStorageFilePath(path);
            }


            // A null path from GetStorageFilePath fails the existence check in the helper and
            // produces the file-missing message.
            return GetFilePathAsFileResultWithName(file, displayName);
        }

        /// <summary>
        /// Resolves a storage-relative path and returns it only when it stays inside the root
        /// storage folder, compared without case; otherwise null.
        /// </summary>
        private string GetStorageFilePath(string path)
        {
            string combined = Path.Combine(_rootStorageFolder, path);
            string fullPath = Path.GetFullPath(combined);
            // An empty root means the current directory; trailing separators are trimmed so the
            // prefix test below adds exactly one.
            string rootPath = Path.GetFullPath(_rootStorageFolder.Length == 0 ? "." : _rootStorageFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string rootWithSeparator = rootPath + Path.DirectorySeparatorChar;

            // With root C:\store, "docs\a.pdf" resolves under C:\store\ and passes, while
            // "..\a.pdf" resolves to C:\a.pdf and returns null; the root itself also passes.
            if (!fullPath.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase)
                && !String.Equals(fullPath, rootPath, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // The combined path, not the normalized full path, is returned to the caller.
            return combined;
        }

        public ActionResult GetPdfWithPrintDialog(string path, string displayName = null)
        {
            if (!_helper.IsRequestHandlingEnabled(WebUtils.GroupDocsViewerSectionName))
            {
                return new EmptyResult();
            }

            // The service returns a file path, which is streamed as a PDF.
            var fileName = _editingService.GetPdfWithPrintDialog(path);

            return File(fileName, "application/pdf");
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post | HttpVerbs.Options)]
        public ActionResult GetPrintableHtml(string path, bool useHtmlBasedEngine=false, string displayName=null, string watermarkText = null, int? watermarkColor = null, WatermarkPosition? watermarkPosition = null,
            float watermarkFontSize = 0, string callback = null)
        {
            if (!_helper.IsRequestHandlingEnabled(WebUtils.GroupDocsViewerSectionName))
            {
                return new EmptyResult();
            }

            if (!String.IsNullOrEmpty(displayName)) displayName = Server.UrlDecode(displayName);
            var debugMessage = String.Format(Resources.DocumentHTML, _rootPathFinder.GetRootStoragePath(), _rootPathFinder.GetCachePath(), path);
            this._logger.LogMessage(debugMessage);
            // A missing path is answered with 400 after being logged.
            if (path == null)
            {
                this._logger.LogMessage(Resources.PathIsNotDefined);
                return new HttpStatusCodeResult(400);
            }

            string data;
            if (useHtmlBasedEngine)
            {
                // The HTML engine stores the printable markup as a resource of the document;
                // without it the response is empty.
                var file = _editingService.GetResourceForHtml(path, Path.Combine(Resources.HtmlResourcesFolder, Resources.PrintableHtml), false);
                if (file == null) return new EmptyResult();
                string html = Encoding.UTF8.GetString(file);

                data = _scriptCreator.CreateScriptForHtmlPrint(path, CreatePngFilePath, html, displayName);
            }
            else
            {
                // The image variant passes the controller itself as the URL creator, so image URLs
                // are built by GetImageUrlsInternal; a missing watermark position becomes the
                // enum's zero value.
                data = _scriptCreator.CreateScriptForImagesPrint(path, this, displayName, watermarkText, watermarkColor, watermarkPosition ?? 0, watermarkFontSize);
            }

            // POST replies serialize the markup into a JSON string and wrap it in the callback
            // format, the same shape GetMethodArgumentContentResult produces.
            if (this.Request != null && this.Request.HttpMethod == "POST")
            {
                var serializer = new JavaScriptSerializer();
                var serializedData = serializer.Serialize(data);
                var outputData = string.Format(Resources.JsonpCallbackFormat, callback, serializedData);
                return Content(outputData, "application/json");
            }

            return Content(data, "text/html");
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post | HttpVerbs.Options)]
        public ActionResult ReorderPage(string path, int oldPosition, int newPosition, string callback = null)
        {
            // Reports success whenever the service call returns; failures surface as exceptions.
            this._editingService.ReorderPage(path, oldPosition, newPosition);

            var result = new { success = true };

            return GetMethodArgumentContentResult(result, callback, jsonOutput: true);
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post | HttpVerbs.Options)]
        public ActionResult RotatePage(string path, int pageNumber, int rotationAmount, string callback = null)
        {
            var handler = new BaseHandler(null);
            // The value returned by RotatePage is sent back under the pageNumber key.
            var newPageRotation = handler.RotatePage(_editingService, path, pageNumber, rotationAmount, null);
            dynamic result = new { pageNumber = newPageRotation, rotated = true };
            
            return GetMethodArgumentContentResult(result, callback, jsonOutput: true);
        }

        #region Private methods

        /// <summary>
        /// Builds one image URL per page for GetDocumentPageImage, or asks the service for URLs
        /// when documents live on third-party storage.
        /// </summary>
        public string[] GetImageUrlsInternal(string path, int startingPageNumber, int pageCount,
                                            int? pageWidth, int? quality,
                                            bool usePdf = true,string watermarkText = null, int? watermarkColor = null,
                                            WatermarkPosition? watermarkPosition = null, float? watermarkFontSize = null, bool useHtmlBasedEngine = false, bool supportPageRotation = false)
        {
            string[] urls;

            // if creating images in a child thread
            if (this.ControllerContext == null)
            {
                urls = this._urlsCreator.GetImageUrlsInternal(path, startingPageNumber, pageCount,
                    pageWidth, quality, usePdf, watermarkText, watermarkColor, watermarkPosition ?? 0, watermarkFontSize ?? 0, useHtmlBasedEngine, supportPageRotation);
            }
            else
            {
                UrlHelper urlHelper = new UrlHelper(this.ControllerContext.RequestContext);

                string applicationHost = _applicationPathFinder.GetApplicationHost();

                // One trailing slash is removed from the host so it joins the rooted action path
                // without a double slash.
                if (applicationHost.EndsWith("/", StringComparison.OrdinalIgnoreCase) == true)
                {
                    applicationHost = applicationHost.Substring(0, applicationHost.Length - 1);
                }

                urls = new string[pageCount];
                if (_helper.GetStorageProvider() == StorageProvider.FileSystem)
                {
                    // Page indexes run from startingPageNumber: start 2 with 3 pages gives indexes
                    // 2, 3 and 4.
                    for (int i = 0; i < pageCount; i++)
                    {
                        urls[i] = string.Format("{0}{1}", applicationHost, urlHelper.Action("GetDocumentPageImage", new { path = path, pageIndex = startingPageNumber + i, width = pageWidth, quality = quality, usePdf = usePdf, watermarkText = watermarkText, watermarkColor = watermarkColor, watermarkPosition = watermarkPosition, watermarkFontSize = watermarkFontSize, useHtmlBasedEngine = useHtmlBasedEngine, rotate = supportPageRotation }));
                    }
                }
                else
                {
                    // Third-party storage replaces the preallocated array with the service's URLs;
                    // watermark and rotation options are not passed on this path.
                    urls = _editingService.GetPageImageUrlsOnThirdPartyStorage(path, pageCount, quality, pageWidth, null, true);
                }
            }

            return urls;
        }

        /// <summary>
        /// Callback for the HTML engine: for each page it reads the generated HTML and extracts the
        /// image name that follows an img src pointing into the content folder.
        /// </summary>
        private string[] CreatePngFilePath(string path, int startPageNumber, int pageCount)
        {
            var pngPaths = new string[pageCount];
            for (int i = 0; i < pageCount; i++)
            {
                var content = _editingService.GetPageHtml(path, startPageNumber + i);
                var re = new Regex(@"(?<=<img\salt="""">.*<img\ssrc=""content\/)(?<pngPath>[a-zA-Z0-9]+(_[a-zA-Z0-9]+)+)(?=""><\/div><\/div>)");
                // When the pattern does not match, the group value is an empty string and that
                // empty name is stored for the page.
                var pngName = re.Match(content).Groups["pngPath"].ToString();
                
                pngPaths[i] = pngName;
            }
            
            return pngPaths;
        }

        /// <summary>
        /// Prefixes a relative URL with the application host, dropping one trailing slash from the
        /// host first.
        /// </summary>
        private string CreateAbsoluteUrl(string relativeUrl)
        {
            string applicationHost = _applicationPathFinder.GetApplicationHost();

            if (applicationHost.EndsWith("/", StringComparison.OrdinalIgnoreCase) == true)
            {
                applicationHost = applicationHost.Substring(0, applicationHost.Length - 1);
            }

            string absoluteUrl = String.Format("{0}{1}", applicationHost, relativeUrl);
            return absoluteUrl;

        }

        /// <summary>
        /// POST requests get the JSON or raw text wrapped in the callback format and sent as
        /// application/json; other requests get a large-capacity JSON result, or raw HTML when
        /// jsonOutput is false, in which case result must be a string.
        /// </summary>
        private ActionResult GetMethodArgumentContentResult(object result, string callback, bool jsonOutput)
        {
            bool isPost = false;
            if (this.Request != null && this.Request.HttpMethod == "POST")
            {
                isPost = true;
            }

            if (isPost)
            {
                string data;
                if (jsonOutput)
                {
                    var serializer = new JavaScriptSerializer();
                    data = serializer.Serialize(result);
                }
                else
                {
                    data = (string)result;
                }

                var outputData = string.Format(Resources.JsonpCallbackFormat, callback, data);
                return Content(outputData, "application/json");
            }
            
            if (jsonOutput)
            {
                LargeJsonResult json = new LargeJsonResult();
                json.Data = result;
                return json;            
            }

            // If not a jsonOutput - return raw HTML data
            var rawData = (string)result;
            
            return Content(rawData, "text/html");
        }

        private ActionResult GetFilePathAsFileResultWithName(string path, string displayName)
        {
            string fileName = Path.GetFileName(path);

            // A missing file expires the loading cookie and returns a plain message, so a client
            // watching that cookie can tell a failed download from a started one.
            if (!System.IO.File.Exists(path))
            {
                if (Request.Cookies[Resources.FileLoadingCookieName] != null)
                {
                    Response.Cookies[Resources.FileLoadingCookieName].Expires = DateTime.Now.AddYears(-1);
                }

                return Content(Resources.FileDoesntExist);
            }
            
            // The file is read fully under an inter-process lock, released in finally even when
            // the read throws.
            InterProcessLock fileLock = new InterProcessLock(path);
            byte[] fileContents;
            try
            {
                fileContents = System.IO.File.ReadAllBytes(path);
            }
            finally
            {
                fileLock.Dispose();
            }

            string downloadName = fileName;

            if (!String.IsNullOrEmpty(displayName))
            {
                downloadName = displayName;
            }

            // The loading cookie is set for the whole site on every successful download.
            Response.SetCookie(new HttpCookie(Resources.FileLoadingCookieName, Resources.FileLoadingCookieValue) { Path = "/" });

            return File(fileContents, Resources.DefaultMimeType, downloadName);
        }

        /// <summary>
        /// Builds printable HTML from page images using the controller as the image URL creator.
        /// </summary>
        private string CreatePrintableHtmlFromImages(string path)
        {
            return _scriptCreator.CreateScriptForHtmlPrint(path, this);
        }

        private ActionResult CheckCacheAndUpdateIfRequired()
        {
            // The client's If-Modified-Since header is compared with the assembly modification
            // time by the helper.
            string ifModifiedSince = this.Request.Headers[Resources.IfModifiedSince];
            DateTime assemblyTimestamp = this._helper.GetAssemblyLastModificationTime();

            // 304 Not Modified -- the file hasn't changed
            if (!_helper.IsCachedResourceModified(ifModifiedSince))
            {
                // A 304 reply tells the caller to skip loading the resource; null means continue
                // and serve it.
                return new HttpStatusCodeResult(304, string.Empty);
            }

            // When returning a 200 status code, refresh the last modified time returned
            Response.Cache.SetCacheability(HttpCacheability.Public);
            DateTime currentTime = DateTime.Now;
            // An assembly time in the future is clamped to now, so the Last-Modified header never
            // lies ahead of the response time.
            if (assemblyTimestamp > currentTime)
            {
                assemblyTimestamp = currentTime;
            }
            Response.Cache.SetLastModified(assemblyTimestamp);

            return null;
        }
        #endregion
    }
}

[assembly: System.Web.PreApplicationStartMethod(typeof(Groupdocs.Web.UI.Comparison.GroupdocsComparison), "Start")]

namespace Groupdocs.Web.UI.Comparison
{
    /// <summary>
    /// Paths of the comparison's client files.
    /// </summary>
    public static class GroupdocsComparison
    {
        private const string EmbeddedRoot = "~/GroupdocsComparison/";

        /// <summary>
        /// Registers the comparison's routes and bundles and the viewer's route
        /// (document-viewer/{action}); ASP.NET calls it before the application starts.
        /// </summary>
        public static void Start()
        {
            RouteRegistration.RegisterRoutes();
            BundleConfig.RegisterBundles();
            System.Web.Mvc.RouteCollectionExtensions.MapRoute(System.Web.Routing.RouteTable.Routes, "GroupdocsViewer",
                Helpers.UrlsCreator.ViewerPath + "/{action}", new { controller = "GroupdocsViewer" });
        }

        /// <summary>
        /// Gets the app-relative path of a client file: an embedded file's path
        /// ("~/GroupdocsComparison/a.js") gets the version folder after the root
        /// ("~/GroupdocsComparison/&lt;version&gt;/a.js"); any other path is kept.
        /// </summary>
        /// <param name="appRelativePath">The app-relative path.</param>
        /// <param name="isEmbeddedResource">Whether the file is embedded in this assembly.</param>
        public static string Url(string appRelativePath, bool isEmbeddedResource)
        {
            if (isEmbeddedResource && appRelativePath.StartsWith(EmbeddedRoot))
            {
                return EmbeddedRoot + GroupdocsComparisonSettings.GetVersionNumber() + "/" + appRelativePath.Substring(EmbeddedRoot.Length);
            }

            return appRelativePath;
        }

        /// <summary>
        /// Gets the folder of the embedded client files when bundles are not combined: the
        /// version folder, as when they are.
        /// </summary>
        public static string GetResourcePath()
        {
            return GroupdocsComparisonSettings.GetVersionNumber();
        }

        /// <summary>
        /// Gets the revision of this assembly's version, which makes the URLs of the images
        /// the stylesheets use.
        /// </summary>
        public static int Revision()
        {
            return typeof(GroupdocsComparison).Assembly.GetName().Version.Revision;
        }
    }
}

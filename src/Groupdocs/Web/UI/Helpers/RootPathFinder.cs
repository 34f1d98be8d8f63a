using System.IO;
using Groupdocs.Core.Application;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Finds the folders and files the viewer works in.
    /// </summary>
    public interface IRootPathFinder
    {
        /// <summary>
        /// Gets the folder the documents are kept in; "" for the working folder.
        /// </summary>
        string GetRootStoragePath();

        /// <summary>
        /// Gets the folder the rendered pages are kept in.
        /// </summary>
        string GetCachePath();

        /// <summary>
        /// Gets the viewer's log file.
        /// </summary>
        string GetLogFilePath();
    }

    /// <summary>
    /// Finds the viewer's folders from the application's settings; the log is viewer.log in the
    /// cache folder.
    /// </summary>
    public class RootPathFinder : IRootPathFinder
    {
        /// <summary>The setting that holds the storage root.</summary>
        private const string RootStoragePathSetting = "GroupdocsViewer.RootStoragePath";

        /// <summary>The setting that holds the cache folder.</summary>
        private const string CachePathSetting = "GroupdocsViewer.CachePath";

        /// <inheritdoc />
        public string GetRootStoragePath()
        {
            return AppConfig.GetValue(RootStoragePathSetting, string.Empty);
        }

        /// <inheritdoc />
        public string GetCachePath()
        {
            return AppConfig.GetValue(CachePathSetting, null);
        }

        /// <inheritdoc />
        public string GetLogFilePath()
        {
            return Path.Combine(GetCachePath(), "viewer.log");
        }
    }
}

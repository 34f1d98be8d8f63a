using System;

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
    /// Finds the viewer's folders from the application's settings.
    /// </summary>
    public class RootPathFinder : IRootPathFinder
    {
        /// <inheritdoc />
        public string GetRootStoragePath()
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetCachePath()
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetLogFilePath()
        {
            throw new NotImplementedException("issue 10");
        }
    }
}

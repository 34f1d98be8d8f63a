using System;
using Groupdocs.Web.Helpers.JSON;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Lists the storage's folders for the file browser.
    /// </summary>
    public interface IFileBrowserListCreator
    {
        /// <summary>
        /// Lists one page of a folder's entries, filtered and ordered; null when there is nothing
        /// to list.
        /// </summary>
        FileBrowserTreeDataJS GetFileBrowserList(string path, int pageIndex, int pageSize, string orderBy, bool orderAsc,
            string filter, string fileTypes, bool extended);
    }

    /// <summary>
    /// Lists the folders under a storage root.
    /// </summary>
    public class FileBrowserListCreator : IFileBrowserListCreator
    {
        private readonly string _rootStoragePath;

        /// <summary>
        /// Initializes the lister.
        /// </summary>
        /// <param name="rootStoragePath">The storage root.</param>
        public FileBrowserListCreator(string rootStoragePath)
        {
            _rootStoragePath = rootStoragePath;
        }

        /// <inheritdoc />
        public FileBrowserTreeDataJS GetFileBrowserList(string path, int pageIndex, int pageSize, string orderBy, bool orderAsc,
            string filter, string fileTypes, bool extended)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    /// Lists the folders under a storage root: folders first, each part ordered by orderBy (a node
    /// field: name, size or modifyTime), names containing filter, files of the comma-separated
    /// fileTypes (extensions), pages of pageSize entries (-1: all); null for a folder outside the
    /// root or missing.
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
            string root = Path.GetFullPath(_rootStoragePath.Length == 0 ? "." : _rootStoragePath).TrimEnd(Path.DirectorySeparatorChar);
            string folder = Path.GetFullPath(Path.Combine(root, path ?? string.Empty));
            if (!(folder + Path.DirectorySeparatorChar).StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !Directory.Exists(folder))
            {
                return null;
            }

            string[] types = (fileTypes ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(type => "." + type.Trim().TrimStart('.')).ToArray();
            JsTreeNode[] nodes = new DirectoryInfo(folder).GetFileSystemInfos()
                .Where(entry => (filter == null || entry.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                    && (entry is DirectoryInfo || types.Length == 0 || types.Contains(entry.Extension, StringComparer.OrdinalIgnoreCase)))
                .Select(entry => new JsTreeNode
                {
                    path = entry.FullName.Substring(root.Length + 1).Replace(Path.DirectorySeparatorChar, '/'),
                    name = entry.Name,
                    type = entry is DirectoryInfo ? "folder" : "file",
                    size = entry is FileInfo ? ((FileInfo)entry).Length : 0,
                    modifyTime = (long)(entry.LastWriteTimeUtc - new DateTime(1970, 1, 1)).TotalMilliseconds
                })
                .ToArray();

            Func<JsTreeNode, object> key = orderBy == "size" ? node => node.size : orderBy == "modifyTime" ? node => node.modifyTime : (Func<JsTreeNode, object>)(node => node.name);
            IOrderedEnumerable<JsTreeNode> foldersFirst = nodes.OrderBy(node => node.type == "file");
            IEnumerable<JsTreeNode> ordered = orderAsc ? foldersFirst.ThenBy(key) : foldersFirst.ThenByDescending(key);
            return new FileBrowserTreeDataJS { nodes = (pageSize < 0 ? ordered : ordered.Skip(pageIndex * pageSize).Take(pageSize)).ToArray() };
        }
    }
}

// Stand-in for the platform's Groupdocs.Storage local file storage: a user's folder under a root.
using System.IO;

namespace Groupdocs.Storage
{
    /// <summary>
    /// Files in a folder of the local file system.
    /// </summary>
    public class LocalFileStorage : IFileStorage
    {
        /// <summary>
        /// Creates the storage of the folder userFolder under rootPath.
        /// </summary>
        public LocalFileStorage(string rootPath, string userFolder)
        {
            BasePath = Path.Combine(rootPath, userFolder);
        }

        /// <summary>
        /// Gets the folder of the storage.
        /// </summary>
        public string BasePath { get; private set; }

        public string MapFilePath(string path)
        {
            return Path.Combine(BasePath, path);
        }

        public Stream GetFile(string path)
        {
            return File.OpenRead(MapFilePath(path));
        }

        public string CreateFolder(string name)
        {
            Directory.CreateDirectory(MapFilePath(name));
            return name;
        }
    }
}

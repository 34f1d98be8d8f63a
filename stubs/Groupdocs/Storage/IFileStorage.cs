// Stand-in for the platform's Groupdocs.Storage file storage contract.
using System.IO;

namespace Groupdocs.Storage
{
    /// <summary>
    /// A store of files addressed by relative paths.
    /// </summary>
    public interface IFileStorage
    {
        /// <summary>
        /// Gets the full path of a relative path.
        /// </summary>
        string MapFilePath(string path);

        /// <summary>
        /// Opens a stored file for reading.
        /// </summary>
        Stream GetFile(string path);

        /// <summary>
        /// Creates a folder and gives its relative path.
        /// </summary>
        string CreateFolder(string name);
    }
}

using System;
using System.IO;
using System.Web;
using Groupdocs.Comparison.Exceptions;
using Groupdocs.Logging;

namespace Groupdocs.Comparison.Helpers
{
    /// <summary>
    /// PathHelper provides methods that can be used to convert between absolute and relative paths.
    /// </summary>
    public static class PathHelper
    {
        /// <param name="baseDirectoryPath">
        ///  An absolute path. Cannot be null or an empty string
        ///  This path is always treated as a directory path because it is
        ///  used as the starting location.
        /// </param>
        /// <param name="absoluteFilePath">
        /// The path to convert. Cannot be null or an empty string.
        /// </param>
        /// <returns>Relative path (if possible) or absolute path in other cases</returns>
        public static string GetRelativePath(string baseDirectoryPath, string absoluteFilePath)
        {
            // Only a null base path is rejected. An empty base fails later when the Uri is built.
            if (baseDirectoryPath == null)
            {
                throw new ComparisonException("baseDirectoryPath may not be null", ComparisonException.ErrorReason.InvalidParameters);
            }

            //we should return the absolute path if it is under Mac OS X, due to wrong treatment of temp path
            if (!Path.IsPathRooted(absoluteFilePath) || absoluteFilePath.StartsWith("/private"))
            {
                // A null path also ends here, because IsPathRooted is false for it.
                return absoluteFilePath;
            }

            // MakeRelativeUri treats a last segment without a trailing separator as a file and
            // drops it. For example, base C:\docs becomes C:\docs\, so C:\docs\a\b.docx gives
            // a\b.docx rather than docs\a\b.docx.
            baseDirectoryPath = baseDirectoryPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            if (String.IsNullOrWhiteSpace(absoluteFilePath))
            {
                Logger.Warn("baseDirectoryPath is empty");
                return string.Empty;
            }

            // Trailing separators are stripped so a directory target yields "a" rather than "a\".
            absoluteFilePath = absoluteFilePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            var folderUri = new Uri(baseDirectoryPath);
            // On another drive or root no relative path exists, and MakeRelativeUri gives the
            // file's absolute Uri; the path is then returned as it is.
            var relativeUri = folderUri.MakeRelativeUri(new Uri(absoluteFilePath));
            if (relativeUri.IsAbsoluteUri)
            {
                return absoluteFilePath;
            }

            // The relative Uri is escaped, so my%20file.docx must be turned back into my
            // file.docx.
            var relPath = Uri.UnescapeDataString(relativeUri.ToString());
            return relPath.Replace('/', Path.DirectorySeparatorChar); // Uri's use '/' but we want '\'
        }

    }
}

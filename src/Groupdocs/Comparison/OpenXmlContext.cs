using Groupdocs.Common;
using Groupdocs.Storage;

namespace Groupdocs.Comparison
{
    /// <summary>
    /// The context of a comparison of spreadsheets through Open XML; the result is an .xlsx file.
    /// </summary>
    public class OpenXmlContext : Context
    {
        /// <summary>
        /// Creates a context of two stored documents of a user.
        /// </summary>
        public OpenXmlContext(LocalFileStorage storage, string contextName, long userId, string sourceGuid, string targetGuid)
            : base(storage, contextName, userId, sourceGuid, targetGuid)
        {
        }

        /// <summary>
        /// Creates a context of two documents; the result is written under storageRootPath.
        /// </summary>
        public OpenXmlContext(string storageRootPath, string contextName, ComparingDocument source, ComparingDocument target)
            : base(storageRootPath, contextName, source, target)
        {
        }

        protected override string GetResultExtension(string documentName)
        {
            return "." + FileTypeResolver.GetExtension(FileType.XLSX);
        }
    }
}

// Stand-in for the platform's Groupdocs.Web.Helpers: the kinds of document storage.
namespace Groupdocs.Web.Helpers
{
    /// <summary>
    /// Where documents are kept.
    /// </summary>
    public enum StorageProvider
    {
        /// <summary>
        /// In folders of the local file system.
        /// </summary>
        FileSystem
    }
}

// Stand-in for the platform's Groupdocs.Web.Helpers.JSON: one entry of the file browser's listing
// (member names are the JSON names).
namespace Groupdocs.Web.Helpers.JSON
{
    /// <summary>
    /// One file or folder of a listing.
    /// </summary>
    public class JsTreeNode
    {
        /// <summary>
        /// Gets or sets the path relative to the storage root.
        /// </summary>
        public string path { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Gets or sets "file" or "folder".
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// Gets or sets the size in bytes.
        /// </summary>
        public long size { get; set; }

        /// <summary>
        /// Gets or sets the time of the last change, in milliseconds since 1970 (UTC).
        /// </summary>
        public long modifyTime { get; set; }
    }
}

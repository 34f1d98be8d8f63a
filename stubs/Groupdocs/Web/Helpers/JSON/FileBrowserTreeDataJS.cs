// Stand-in for the platform's Groupdocs.Web.Helpers.JSON: the file browser's listing as the
// client reads it (member names are the JSON names).
namespace Groupdocs.Web.Helpers.JSON
{
    /// <summary>
    /// The entries of one folder for the file browser.
    /// </summary>
    public class FileBrowserTreeDataJS
    {
        /// <summary>
        /// Gets or sets the entries.
        /// </summary>
        public JsTreeNode[] nodes { get; set; }
    }
}

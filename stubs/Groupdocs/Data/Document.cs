// Stand-in for the platform's Groupdocs.Data document record.
namespace Groupdocs.Data
{
    /// <summary>
    /// A stored document.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public decimal Id { get; set; }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the 64-character key.
        /// </summary>
        public string Guid { get; set; }
    }
}

// Stand-in for the platform's Groupdocs.Data user record.
namespace Groupdocs.Data
{
    /// <summary>
    /// A user.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the 16-character key.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Gets the key of the user.
        /// </summary>
        public override string ToString()
        {
            return Guid;
        }
    }
}

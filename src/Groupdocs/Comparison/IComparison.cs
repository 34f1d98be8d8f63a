using System.IO;
using Groupdocs.Comparison.Common;

namespace Groupdocs.Comparison
{
    /// <summary>
    /// A comparison of two documents and its result.
    /// </summary>
    public interface IComparison
    {
        /// <summary>
        /// Gets the context of the comparison.
        /// </summary>
        IComparisonContext Context { get; }

        /// <summary>
        /// Gets the changes of the result.
        /// </summary>
        ChangeInfo[] GetChanges();

        /// <summary>
        /// Accepts or rejects changes of the result.
        /// </summary>
        void UpdateChanges(ChangeInfo[] changes);

        /// <summary>
        /// Writes the result into a stream.
        /// </summary>
        void Save(Stream stream);
    }
}

using System;

namespace Groupdocs.Comparison
{
    /// <summary>
    /// Stores comparison results and loads them back.
    /// </summary>
    public class ComparisonResultSaver
    {
        /// <summary>
        /// Loads a stored result by the key of its result file.
        /// </summary>
        public IComparisonResult Load(string resultFileGuid)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// Stores the result file of a context with the keys of its documents.
        /// </summary>
        public IComparisonResult Save(Context context)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}

using System;
using Groupdocs.Common;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares Word documents.
    /// </summary>
    internal sealed class WordsComparison : ComparisonBase
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public WordsComparison(AsposeContext context) : base(context)
        {
        }

        public override FileType[] SupportedFormats
        {
            get
            {
                throw new NotImplementedException("issue 3");
            }
        }

        protected override IOperation[] GetPreparationOperations()
        {
            throw new NotImplementedException("issue 3");
        }

        protected override IOperation[] GetComparisonOperations()
        {
            throw new NotImplementedException("issue 3");
        }

        protected override IOperation[] GetMainOperations()
        {
            throw new NotImplementedException("issue 3");
        }
    }
}

using System;
using Groupdocs.Common;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares PDF documents.
    /// </summary>
    internal sealed class PdfComparison : ComparisonBase
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public PdfComparison(AsposeContext context) : base(context)
        {
        }

        public override FileType[] SupportedFormats
        {
            get
            {
                throw new NotImplementedException("issue 5");
            }
        }

        protected override IOperation[] GetPreparationOperations()
        {
            throw new NotImplementedException("issue 5");
        }

        protected override IOperation[] GetComparisonOperations()
        {
            throw new NotImplementedException("issue 5");
        }

        protected override IOperation[] GetMainOperations()
        {
            throw new NotImplementedException("issue 5");
        }
    }
}

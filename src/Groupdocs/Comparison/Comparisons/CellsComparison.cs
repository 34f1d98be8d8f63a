using System;
using Groupdocs.Common;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares spreadsheets.
    /// </summary>
    internal sealed class CellsComparison : ComparisonBase
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public CellsComparison(OpenXmlContext context) : base(context)
        {
        }

        public override FileType[] SupportedFormats
        {
            get
            {
                throw new NotImplementedException("issue 4");
            }
        }

        protected override IOperation[] GetPreparationOperations()
        {
            throw new NotImplementedException("issue 4");
        }

        protected override IOperation[] GetComparisonOperations()
        {
            throw new NotImplementedException("issue 4");
        }

        protected override IOperation[] GetMainOperations()
        {
            throw new NotImplementedException("issue 4");
        }
    }
}

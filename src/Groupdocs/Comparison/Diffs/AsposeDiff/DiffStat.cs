namespace Groupdocs.Comparison.Diffs.AsposeDiff
{
    /// <summary>
    /// Counts of the composite nodes a diff has aligned.
    /// </summary>
    public class DiffStat
    {
        /// <summary>
        /// Gets or sets the number of aligned pairs.
        /// </summary>
        public int TotalCompositeNodes { get; set; }

        /// <summary>
        /// Gets or sets the number of pairs with a node on one side only.
        /// </summary>
        public int NotMatchedCompositeNodes { get; set; }

        /// <summary>
        /// Gets or sets the number of pairs with a node on both sides.
        /// </summary>
        public int MatchedCompositeNodes { get; set; }
    }
}

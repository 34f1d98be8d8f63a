using System.Collections.Generic;
using Groupdocs.Comparison.Common;

/// <summary>
/// Represents aligner for lists of incoming differences.
/// </summary>
/// <typeparam name="T">
/// Type of changed item.
/// </typeparam>
internal static class ChunkAligner<T> where T : class
{
    /// <summary>
    /// Scores comparison result.
    /// Very simple score - equality of changed items.
    /// </summary>
    /// <param name="a">
    /// Change information.
    /// </param>
    /// <param name="b">
    /// Change information.
    /// </param>
    /// <returns>
    /// Score.
    /// </returns>
    private static int ChangeScore(ChangeEntry<T> a, ChangeEntry<T> b)
    {
        // Two missing entries count as a match, so paired gaps do not lower the score; one missing
        // entry is a mismatch.
        if (a == null && b == null)
        {
            return 1;
        }
        if (a == null)
        {
            return -1;
        }
        if (b == null)
        {
            return -1;
        }
        T item = a.GetItem();
        // Only the items are compared, through the item's own Equals; the change types of the
        // entries are ignored.
        if (!item.Equals(b.GetItem()))
        {
            return -1;
        }
        return 1;
    }

    /// <summary>
    /// Aligns specified lists.
    /// </summary>
    /// <param name="ai">
    /// First list. 
    /// </param>
    /// <param name="bi">
    /// Second list. 
    /// </param>
    /// <returns>
    /// Aligned lists with gaps.
    /// </returns>
    public static List<ChangeEntry<T>>[] AlignFragments(
        IList<ChangeEntry<T>> ai,
        IList<ChangeEntry<T>> bi)
    { 
        // create aligner instance
        var sa = new SequenceAligner<ChangeEntry<T>>(ChangeScore);

        // run alignment
        return sa.Align(ai, bi);
    }
}

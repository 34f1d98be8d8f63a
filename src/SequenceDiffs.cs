using System.Collections.Generic;

/// <summary>
/// Finds matching blocks between two sequences.
/// </summary>
internal static partial class SequenceDiffs
{
    /// <summary>
    /// Finds the longest matching block in the specified ranges.
    /// </summary>
    /// <typeparam name="T">
    /// Type of item.
    /// </typeparam>
    /// <param name="first">
    /// First sequence.
    /// </param>
    /// <param name="firstStart">
    /// Start of the first range.
    /// </param>
    /// <param name="firstEnd">
    /// End of the first range.
    /// </param>
    /// <param name="second">
    /// Second sequence.
    /// </param>
    /// <param name="secondStart">
    /// Start of the second range.
    /// </param>
    /// <param name="secondEnd">
    /// End of the second range.
    /// </param>
    /// <param name="comparer">
    /// The equality comparer.
    /// </param>
    /// <returns>
    /// The longest match.
    /// </returns>
    private static LongestMatch FindLongestMatch<T>(IList<T> first, int firstStart, int firstEnd, IList<T> second, int secondStart, int secondEnd, IEqualityComparer<T> comparer)
    {
        // The default value is not valid and has length 0; it is returned when either range is
        // empty or holds no equal pair.
        LongestMatch longest = default(LongestMatch);
        // Ranges are half-open: start included, end excluded. Every pair is tried, so the cost
        // grows with the product of both range lengths and the match length.
        for (int i = firstStart; i < firstEnd; i++)
        {
            for (int j = secondStart; j < secondEnd; j++)
            {
                if (comparer.Equals(first[i], second[j]))
                {
                    int length = MatchLength(first, i, firstEnd, second, j, secondEnd, comparer);
                    // The strict comparison keeps the earliest block on ties: smallest i, then
                    // smallest j. Example: a,b,c against x,b,c gives (1, 1, 2).
                    if (length > longest.Length())
                    {
                        longest = new LongestMatch(i, j, length);
                    }
                }
            }
        }
        return longest;
    }

    /// <summary>
    /// Counts the equal items starting at the specified positions.
    /// </summary>
    /// <typeparam name="T">
    /// Type of item.
    /// </typeparam>
    /// <param name="first">
    /// First sequence.
    /// </param>
    /// <param name="firstIndex">
    /// Position in the first sequence.
    /// </param>
    /// <param name="firstEnd">
    /// End of the first range.
    /// </param>
    /// <param name="second">
    /// Second sequence.
    /// </param>
    /// <param name="secondIndex">
    /// Position in the second sequence.
    /// </param>
    /// <param name="secondEnd">
    /// End of the second range.
    /// </param>
    /// <param name="comparer">
    /// The equality comparer.
    /// </param>
    /// <returns>
    /// Length of the match.
    /// </returns>
    private static int MatchLength<T>(IList<T> first, int firstIndex, int firstEnd, IList<T> second, int secondIndex, int secondEnd, IEqualityComparer<T> comparer)
    {
        int length = 0;
        // Stops at the first unequal pair or at either range end, so a block never runs past
        // firstEnd or secondEnd.
        while (firstIndex < firstEnd && secondIndex < secondEnd)
        {
            if (!comparer.Equals(first[firstIndex], second[secondIndex]))
            {
                break;
            }
            firstIndex++;
            secondIndex++;
            length++;
        }
        return length;
    }
}

using System.Collections.Generic;
using Groupdocs.Comparison.Common;

internal static partial class SequenceDiffs
{
    /// <summary>
    /// Enumerates the differences of two ranges: the longest matching block is copied, the parts
    /// before and after it are compared the same way, and a part without any match is deleted from
    /// the first sequence and inserted from the second.
    /// </summary>
    public static IEnumerable<ChangeEntry<T>> EnumerateDiffs<T>(IList<T> first, int firstStart, int firstEnd, IList<T> second, int secondStart, int secondEnd, IEqualityComparer<T> comparer)
    {
        LongestMatch match = FindLongestMatch(first, firstStart, firstEnd, second, secondStart, secondEnd, comparer);
        if (match.Length() == 0)
        {
            for (int i = firstStart; i < firstEnd; i++)
            {
                yield return new ChangeEntry<T>(ChangeType.Delete, first[i]);
            }

            for (int j = secondStart; j < secondEnd; j++)
            {
                yield return new ChangeEntry<T>(ChangeType.Insert, second[j]);
            }

            yield break;
        }

        foreach (ChangeEntry<T> entry in EnumerateDiffs(first, firstStart, match.FirstStart(), second, secondStart, match.SecondStart(), comparer))
        {
            yield return entry;
        }

        for (int k = 0; k < match.Length(); k++)
        {
            yield return new ChangeEntry<T>(ChangeType.Copy, first[match.FirstStart() + k]);
        }

        foreach (ChangeEntry<T> entry in EnumerateDiffs(first, match.FirstStart() + match.Length(), firstEnd, second, match.SecondStart() + match.Length(), secondEnd, comparer))
        {
            yield return entry;
        }
    }
}

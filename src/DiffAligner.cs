/*
 * Computes a line-by-line change script between two lists, in the manner of a patience-style diff.
 * GetSequences pairs items that occur exactly once in each list, then grows each pair into runs of
 * equal neighbours, first forward and then backward. AlignSequences then walks both marked arrays
 * with one cursor each and emits Copy, Delete or Insert entries.
 */
using System.Collections.Generic;
using System.Linq;

internal static class DiffAligner
{
    /// <summary>
    /// Aligns two lists: items paired by GetSequences are copied in the order of both lists, the
    /// other items of the old list are deleted and those of the new list inserted.
    /// </summary>
    public static IEnumerable<ChangeEntry<T>> AlignSequences<T>(IList<T> oldList, IList<T> newList)
    {
        // Index 0 holds the old items and index 1 the new ones; a paired item is wrapped in an
        // AlignedCell whose Row is its partner's index in the other array, while an unpaired item
        // stays a plain T.
        object[][] sequences = GetSequences(oldList, newList);
        object[] original = sequences[0];
        object[] revised = sequences[1];
        List<ChangeEntry<T>> entries = new List<ChangeEntry<T>>();
        int i = 0;
        int j = 0;
        // Each branch advances at least one cursor, so the loop ends after at most old plus new
        // steps; an unpaired old item is always emitted before an unpaired new item at the same
        // point.
        while (i < original.Length || j < revised.Length)
        {
            AlignedCell<T> oldCell = i < original.Length ? original[i] as AlignedCell<T> : null;
            AlignedCell<T> newCell = j < revised.Length ? revised[j] as AlignedCell<T> : null;
            if (i < original.Length && oldCell == null)
            {
                entries.Add(new ChangeEntry<T>(Groupdocs.Comparison.Common.ChangeType.Delete, (T)original[i++]));
            }
            else if (j < revised.Length && newCell == null)
            {
                entries.Add(new ChangeEntry<T>(Groupdocs.Comparison.Common.ChangeType.Insert, (T)revised[j++]));
            }
            else if (oldCell != null && oldCell.Row == j)
            {
                // A pair: both sides are at its place.
                entries.Add(new ChangeEntry<T>(Groupdocs.Comparison.Common.ChangeType.Copy, oldCell.Value));
                i++;
                j++;
            }
            else if (newCell != null && (oldCell == null || newCell.Row < i))
            {
                // The partner in the old list is already passed: the pair crosses another one.
                entries.Add(new ChangeEntry<T>(Groupdocs.Comparison.Common.ChangeType.Insert, newCell.Value));
                j++;
            }
            else
            {
                // The old item's partner lies further ahead in the new list, so the old item is
                // dropped here.
                entries.Add(new ChangeEntry<T>(Groupdocs.Comparison.Common.ChangeType.Delete, oldCell.Value));
                i++;
            }
        }

        return entries;
    }

    /// <summary>
    /// Both arrays keep every item at its own index; only the pairing marks differ between the
    /// passes.
    /// </summary>
    private static object[][] GetSequences<T>(System.Collections.Generic.IList<T> oldList, System.Collections.Generic.IList<T> newList)
    {

        dynamic[] original = null;
        dynamic[] revised = null;
        int i = 0;
        int row = 0;
        original = new dynamic[oldList.Count];
        revised = new dynamic[newList.Count];
        {
            // Map each distinct item to the list of positions where it occurs, one map per list.
            var leftOccurrences = new Dictionary<T, PositionBucket>();
            var rightOccurrences = new Dictionary<T, PositionBucket>();

            // this is all creating the sequences.
            for (i = 0; i < newList.Count; i++)
            {
                T item = newList[i];
                if (!rightOccurrences.ContainsKey(item))
                {
                    rightOccurrences.Add(item, new PositionBucket());
                }
                rightOccurrences[item].Row.Add(i);
                revised[i] = item;
            }

            for (row = 0; row < oldList.Count; row++)
            {
                T item = oldList[row];
                if (!leftOccurrences.ContainsKey(item))
                {
                    leftOccurrences.Add(item, new PositionBucket());
                }
                leftOccurrences[item].Row.Add(row);
                original[row] = item;
            }

            // Only items seen once in each list become anchors, so repeated items are paired only
            // by the extension passes below.
            foreach (KeyValuePair<T, PositionBucket> match in rightOccurrences.Where(p => p.Value.Row.Count == 1 && leftOccurrences.ContainsKey(p.Key) && leftOccurrences[p.Key].Row.Count == 1))
            {
                revised[rightOccurrences[match.Key].Row[0]] = new AlignedCell<T> { Value = revised[rightOccurrences[match.Key].Row[0]], Row = leftOccurrences[match.Key].Row[0] };
                original[leftOccurrences[match.Key].Row[0]] = new AlignedCell<T> { Value = original[leftOccurrences[match.Key].Row[0]], Row = rightOccurrences[match.Key].Row[0] };
            }

            for (i = 0; i < revised.Length - 1; i++)
            {
                bool BelowUnchanged = revised[i] is AlignedCell<T> && !(revised[i + 1] is AlignedCell<T>);
                // A pair grows when the next items on both sides are still unpaired and compare
                // equal with ==, resolved at run time on the dynamic values; because i moves up,
                // one anchor can extend over a whole run.
                if (BelowUnchanged && revised[i].Row + 1 < original.Length && !(original[revised[i].Row + 1] is AlignedCell<T>) && revised[i + 1] == original[revised[i].Row + 1])
                {
                    revised[i + 1] = new AlignedCell<T> { Value = revised[i + 1], Row = revised[i].Row + 1 };
                    original[revised[i].Row + 1] = new AlignedCell<T> { Value = original[revised[i].Row + 1], Row = i + 1 };
                }
            }

            // Same growth towards lower indices, running from the end so runs above an anchor
            // extend in one sweep.
            for (i = revised.Length - 1; i > 0; i--)
            {
                bool AboveUnchanged = revised[i] is AlignedCell<T> && !(revised[i - 1] is AlignedCell<T>);
                if (AboveUnchanged && revised[i].Row > 0 && !(original[revised[i].Row - 1] is AlignedCell<T>) && revised[i - 1] == original[revised[i].Row - 1])
                {
                    revised[i - 1] = new AlignedCell<T> { Value = revised[i - 1], Row = revised[i].Row - 1 };
                    original[revised[i].Row - 1] = new AlignedCell<T> { Value = original[revised[i].Row - 1], Row = i - 1 };
                }
            }

            return new object[][]
            {
                original,
                revised
            };
        }
    }

    /// <summary>
    /// Positions of one item within one list, in ascending order.
    /// </summary>
    private sealed class PositionBucket
    {
        public PositionBucket()
        {
            Row = new List<int>();
        }

        public List<int> Row { get; set; }
    }

    /// <summary>
    /// Marks an item as paired; Row is the index of its partner in the other list.
    /// </summary>
    private sealed class AlignedCell<TValue>
    {
        public TValue Value { get; set; }

        public int Row { get; set; }
    }
}

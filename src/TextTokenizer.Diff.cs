using System.Collections.Generic;
using System.Linq;

internal static partial class TextTokenizer
{
    /// <summary>
    /// Ways of building the differences of two word lists.
    /// </summary>
    public enum DiffAlgorithm
    {
        MatchingBlocks,
        SequenceAlignment,
        FruitLooper
    }

    /// <summary>
    /// Builds the differences of two texts, word by word, by matching blocks.
    /// </summary>
    public static IEnumerable<StringChangeEntry> CreateDiffEnumerable(string source, string target)
    {
        return ComputeDiff(source, target, DiffAlgorithm.MatchingBlocks).Select(entry => new StringChangeEntry(entry.GetChangeType(), entry.GetItem()));
    }
}

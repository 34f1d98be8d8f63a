/*
 * Checks the text diff helpers: TextTokenizer.ComputeDiff with both algorithms, and the
 * SequenceAligner and ChunkAligner that pair two sequences. Describe renders each entry as
 * "type:item".
 */
using System.Collections.Generic;
using System.Linq;
using Groupdocs.Comparison.Common;
using Xunit;

public class TextDiffTests
{
    private static string[] Describe<T>(IEnumerable<ChangeEntry<T>> entries)
    {
        return entries.Select(entry => entry.GetChangeType() + ":" + entry.GetItem()).ToArray();
    }

    [Fact]
    public void MatchingBlocksSplitWordsAndMarkTheChangedOnes()
    {
        var diff = TextTokenizer.ComputeDiff("the quick fox, gone.", "the slow fox, gone.", TextTokenizer.DiffAlgorithm.MatchingBlocks);

        // MatchingBlocks splits words, spaces and punctuation into separate tokens, and it reports
        // a replaced word as a Delete followed by an Insert.
        Assert.Equal(new[] { "Copy:the", "Copy: ", "Delete:quick", "Insert:slow", "Copy: ", "Copy:fox", "Copy:,", "Copy: ", "Copy:gone", "Copy:." }, Describe(diff));
    }

    [Fact]
    public void SequenceAlignmentKeepsTheOrderOfBothTexts()
    {
        var diff = TextTokenizer.ComputeDiff("one two three", "zero one three four", TextTokenizer.DiffAlgorithm.SequenceAlignment);

        // Tokens from both texts appear in their original order, and the space after a removed
        // word is deleted along with it.
        Assert.Equal(new[] { "Insert:zero", "Insert: ", "Copy:one", "Copy: ", "Delete:two", "Delete: ", "Copy:three", "Insert: ", "Insert:four" }, Describe(diff));
    }

    [Fact]
    public void EqualOrMissingTextsGiveOneCopy()
    {
        Assert.Equal(new[] { "Copy:same text" }, Describe(TextTokenizer.ComputeDiff("same text", "same text", TextTokenizer.DiffAlgorithm.SequenceAlignment)));
        // A null text counts as empty: null against "" gives one empty Copy, and null against
        // "new" gives one Insert of the whole text.
        Assert.Equal(new[] { "Copy:" }, Describe(TextTokenizer.ComputeDiff(null, string.Empty, TextTokenizer.DiffAlgorithm.MatchingBlocks)));
        Assert.Equal(new[] { "Insert:new" }, Describe(TextTokenizer.ComputeDiff(null, "new", TextTokenizer.DiffAlgorithm.MatchingBlocks)));
    }

    [Fact]
    public void SequenceAlignerPairsMismatchesAndPadsGapsWithDefaults()
    {
        var aligner = new SequenceAligner<string>((a, b) => a == b ? 1 : -1);

        // With +1 for a match and -1 for a mismatch, "b" and "x" are paired as a mismatch rather
        // than split into gaps. The unmatched trailing "e" is faced by null, the default value of
        // string.
        List<string>[] aligned = aligner.Align("a b c d".Split(' '), "a x c d e".Split(' '));

        Assert.Equal(new[] { "a", "b", "c", "d", null }, aligned[0]);
        Assert.Equal(new[] { "a", "x", "c", "d", "e" }, aligned[1]);
    }

    [Fact]
    public void ChunkAlignerPairsEntriesByTheirItems()
    {
        var source = new List<ChangeEntry<string>> { new ChangeEntry<string>(ChangeType.Copy, "a"), new ChangeEntry<string>(ChangeType.Delete, "b"), new ChangeEntry<string>(ChangeType.Copy, "c") };
        var target = new List<ChangeEntry<string>> { new ChangeEntry<string>(ChangeType.Insert, "a"), new ChangeEntry<string>(ChangeType.Copy, "c") };

        // Entries are paired by item alone: the Copy "a" meets the Insert "a", and "b", which has
        // no partner, is faced by null.
        List<ChangeEntry<string>>[] aligned = ChunkAligner<string>.AlignFragments(source, target);

        Assert.Equal(new[] { "a", "b", "c" }, aligned[0].Select(entry => entry == null ? null : entry.GetItem()));
        Assert.Equal(new[] { "a", null, "c" }, aligned[1].Select(entry => entry == null ? null : entry.GetItem()));
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Groupdocs.Comparison.Common;

/// <summary>
/// Splits texts into words and builds their differences.
/// </summary>
internal static partial class TextTokenizer
{
    /// <summary>
    /// The columns regex.
    /// </summary>
    private static readonly Regex ColumnsRegex = new Regex(@"(\s+(?=\S)|[,;\.])", RegexOptions.Compiled);

    /// <summary>
    /// Splits the specified text.
    /// </summary>
    /// <param name="text">
    /// The text.
    /// </param>
    /// <returns>
    /// Parts of text.
    /// </returns>
    public static IList<string> SplitWords(this string text)
    {
        // Splits before a non-whitespace character that follows a whitespace run, and at every
        // comma, semicolon or period. Because the pattern captures, Regex.Split also returns the
        // captured text among the parts.
        String[] parts = ColumnsRegex.Split(text);
        // Empty parts from adjacent separators or text edges are dropped.
        return parts.Where((part) => !String.IsNullOrEmpty(part)).ToList();
    }

    /// <summary>
    /// Aligns the specified source.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <param name="destination">
    /// The destination.
    /// </param>
    /// <param name="alignType">
    /// Type of align.
    /// </param>
    /// <returns>
    /// Differences of the texts.
    /// </returns>
    public static IEnumerable<ChangeEntry<string>> ComputeDiff(string source, string destination, DiffAlgorithm alignType)
    {
        // Null is treated as empty text on either side.
        if (source == null)
        {
            source = string.Empty;
        }
        if (destination == null)
        {
            destination = string.Empty;
        }

        // No changes
        if (source == destination && alignType != DiffAlgorithm.FruitLooper)
        {
            // Equal texts, two empty ones included, yield one Copy entry with the whole text and
            // are not tokenized, except for FruitLooper: its word copies let the paragraph
            // comparer align a second revision's diff against them.
            return new List<ChangeEntry<string>>
                   {
                       new ChangeEntry<string>(ChangeType.Copy, source)
                   };
        }

        IList<string> ai = source.SplitWords();
        IList<string> bi = destination.SplitWords();

        switch (alignType)
        {
            case DiffAlgorithm.FruitLooper:
            case DiffAlgorithm.MatchingBlocks:
                return SequenceDiffs.EnumerateDiffs(ai, 0, ai.Count, bi, 0, bi.Count, EqualityComparer<string>.Default).ToList();
            case DiffAlgorithm.SequenceAlignment:
                return DiffAligner.AlignSequences(ai, bi);
            default:
                // Any other value throws.
                throw new InvalidOperationException(StringTable.GetString(1286925479));
        }
    }
}

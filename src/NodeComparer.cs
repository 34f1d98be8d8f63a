using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Tables;
using Groupdocs.Comparison.Common;

/// <summary>
/// Represents aligner for lists of document nodes.
/// </summary>
internal static class NodeComparer
{
    /// <summary>
    /// Cleans up.
    /// </summary>
    /// <param name="s">
    /// Initial string.
    /// </param>
    /// <returns>
    /// Cleaned up string.
    /// </returns>
    internal static string RemoveIgnoredText(this string s)
    {
        // Null and empty both give an empty string, so callers never receive null.
        if (String.IsNullOrEmpty(s))
        {
            return String.Empty;
        }
        // Only this exact lowercase tag is removed; other spellings remain.
        string result = s.Replace("<br>", String.Empty);
        return result;
    }

    /// <summary>
    /// Scores comparison result.
    /// </summary>
    /// <param name="a">
    /// Aspose node.
    /// </param>
    /// <param name="b">
    /// Aspose node.
    /// </param>
    /// <returns>
    /// Score.
    /// </returns>
    private static int NodeScore(Node a, Node b)
    {
        // Scores: 1 means the nodes align, -1 a weak mismatch, -20 a strong penalty that keeps
        // them apart. Two missing nodes count as a match.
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
        
        // Nodes of different types get the strong penalty whatever their text.
        if (a.NodeType != b.NodeType)
        {
            return -20;
        }
        Node parentA = a.ParentNode;
        Node parentB = b.ParentNode;
        
        // When neither node has a parent the score is 1 without any text comparison.
        if (parentA == null && parentB == null)
        {
            return 1;
        }
        if (parentA == null)
        {
            return -1;
        }
        if (parentB == null)
        {
            return -1;
        }
        // Nodes of the same type under different parent types are penalized like a type mismatch.
        if (parentA.NodeType != parentB.NodeType)
        {
            return -20;
        }

        string textA;
        string textB;
        switch (a.NodeType)
        {
            case NodeType.Paragraph:
                var paragraphA = (Paragraph)a;
                var paragraphB = (Paragraph)b;
                // Trim keeps surrounding whitespace and line breaks from counting as differences.
                textA = paragraphA.GetText().Trim();
                textB = paragraphB.GetText().Trim();

                // do not allow to align paragraph with list or not list paragraphs
                if (paragraphA.IsListItem && !paragraphB.IsListItem)
                {
                    return -20;
                }
                if (!paragraphA.IsListItem && paragraphB.IsListItem)
                {
                    return -20;
                }
                if (paragraphA.IsListItem && paragraphB.IsListItem)
                {
                    // last list paragraphs with same numbers can contain other text, we do not need to treat such paragraph as the same
                    // exception - bullets (when NumberStyle is equal to Bullet)
                    var numberStyleA = paragraphA.ListFormat.ListLevel.NumberStyle;
                    var numberStyleB = paragraphB.ListFormat.ListLevel.NumberStyle;
                    // Unless both are bullets, list items on different levels get -1 at once; on
                    // the same level, or with both bullets, their text decides.
                    if (numberStyleA != NumberStyle.Bullet || numberStyleB != NumberStyle.Bullet)
                    {
                        if (paragraphA.ListFormat.ListLevelNumber != paragraphB.ListFormat.ListLevelNumber)
                        {
                            return -1;
                        }
                    }
                }

                break;
            case NodeType.Run:
                var runA = (Run)a;
                var runB = (Run)b;
                textA = runA.Text.Trim();
                textB = runB.Text.Trim();
                break;
            case NodeType.Row:
                var rowA = (Row)a;
                var rowB = (Row)b;
                // Cells are compared by position; a cell missing in the shorter row counts as
                // empty text.
                int maxCellsCount = Math.Max(rowA.Cells.Count, rowB.Cells.Count);
                int matchedCellscount = 0;
                for (int i = 0; i < maxCellsCount; i++)
                {
                    string tempTextA = i >= rowA.Cells.Count ? string.Empty : rowA.Cells[i].GetText();
                    string tempTextB = i >= rowB.Cells.Count ? string.Empty : rowB.Cells[i].GetText();
                    if (tempTextA == tempTextB)
                    {
                        matchedCellscount++;
                    }
                }
                // Each row needs at least half of its own cells matched. Example: 2 matches
                // between rows of 3 and 4 cells give 0.67 and 0.5, so the score is 1.
                float perA = (float)matchedCellscount / (float)rowA.Cells.Count;
                float perB = (float)matchedCellscount / (float)rowB.Cells.Count;
                if (perA < 0.5 || perB < 0.5)
                {
                    return -1;
                }
                return 1;
            case NodeType.Cell:
                var cellA = a as Cell;
                var cellB = b as Cell;
                return CellScore(cellA, cellB);
            case NodeType.Body:
                // maximum score for bodies
                return 1;
            default:
                // minimal score for second and above level nodes
                if (!a.IsComposite || !b.IsComposite)
                {
                    return -20;
                }
                // compare levels
                var compositeA = (CompositeNode)a;
                var compositeB = (CompositeNode)b;

                // difference between count of child nodes for detection important logic changes
                int runNodesInA = compositeA.GetChildNodes(NodeType.Any, true).Count;
                int runNodesInB = compositeB.GetChildNodes(NodeType.Any, true).Count;
                int maxNodes = Math.Max(runNodesInA, runNodesInB);
                float runNodesInAPercentile = (float)runNodesInA / (float)maxNodes;
                float runNodesInBPercentile = (float)runNodesInB / (float)maxNodes;
                // Both ratios are relative to the larger count. Example: 10 against 7 nodes gives
                // 1.0 and 0.7, score -1; 10 against 1 gives 0.1, score -20.
                if (runNodesInAPercentile <= 0.1 || runNodesInBPercentile <= 0.1)
                {
                    return -20;
                }
                if (runNodesInAPercentile <= 0.8 || runNodesInBPercentile <= 0.8)
                {
                    return -1;
                }
                return 1;
        }
        // Only paragraphs and runs that passed the checks above reach the text score.
        return NodesLevelScore(textA.Trim(), textB.Trim());
    }

    /// <summary>
    /// Cells the score.
    /// </summary>
    /// <param name="cellA">
    /// The cell A.
    /// </param>
    /// <param name="cellB">
    /// The cell B.
    /// </param>
    /// <returns>
    /// Node similarity score.
    /// </returns>
    private static int CellScore(Cell cellA, Cell cellB)
    {
        string textA = cellA != null ? cellA.GetText() : String.Empty;
        string textB = cellB != null ? cellB.GetText() : String.Empty;
        if (textA == textB)
        {
            return 1;
        }
        return -1;
    }

    /// <summary>
    /// Scores the similarity of two texts.
    /// </summary>
    /// <param name="a">
    /// First text.
    /// </param>
    /// <param name="b">
    /// Second text.
    /// </param>
    /// <returns>
    /// Node similarity score.
    /// </returns>
    private static int NodesLevelScore(string a, string b)
    {
        if (a == b)
        {
            return 1;
        }
        // Two empty texts were caught by the equality test above, so here exactly one side is
        // empty.
        if (String.IsNullOrEmpty(a) || String.IsNullOrEmpty(b))
        {
            // minimal score for null or empty nodes
            // except case where both are null - it has been checked in previous case of score function 
            return -20;
        }
        // One text inside the other, such as a shortened sentence, is only a weak mismatch. The
        // search is culture-sensitive.
        if (a.IndexOf(b, StringComparison.InvariantCulture) > -1 || b.IndexOf(a, StringComparison.InvariantCulture) > -1)
        {
            return -1;
        }
        // word level diff
        var diff = TextTokenizer.ComputeDiff(a, b, TextTokenizer.DiffAlgorithm.SequenceAlignment);
        // calculate percentage of changes
        var stat = diff.GroupBy(x => x.GetChangeType()).ToDictionary(x => x.Key, x => x.Count());
        int eq = 0;
        int del = 0;
        int ins = 0;
        if (stat.ContainsKey(ChangeType.Copy))
        {
            eq = stat[ChangeType.Copy];
        }
        if (stat.ContainsKey(ChangeType.Delete))
        {
            del = stat[ChangeType.Delete];
        }
        if (stat.ContainsKey(ChangeType.Insert))
        {
            ins = stat[ChangeType.Insert];
        }
        int diffCount = eq + del + ins;
        // The value is the share of inserted and deleted words. Example: 2 copies, 1 delete and 1
        // insert give 0.5, score -1; under 0.3 scores 1, over 0.9 scores -20.
        float changedShare = ((float)ins + (float)del) / (float)diffCount;
        if (changedShare > 0.9)
        {
            return -20;
        }
        if (changedShare >= 0.3)
        {
            return -1;
        }
        return 1;
    }

    /// <summary>
    /// Aligns the specified lists.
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
    public static List<T>[] AlignNodes<T>(
        IList<T> ai,
        IList<T> bi) where T : Node
    {
        // create aligner instance
        var sa = new SequenceAligner<T>(NodeScore);

        // run alignment
        return sa.Align(ai, bi);
    }
}

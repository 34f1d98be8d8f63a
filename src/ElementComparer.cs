using System.Collections.Generic;

/// <summary>
/// Compares element settings.
/// </summary>
internal sealed class ElementComparer
{
    /// <summary>
    /// Scores two element settings by their separators.
    /// </summary>
    /// <param name="a">
    /// First settings.
    /// </param>
    /// <param name="b">
    /// Second settings.
    /// </param>
    /// <returns>
    /// Score.
    /// </returns>
    private static int SettingsScore(ElementSettings a, ElementSettings b)
    {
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
        // Settings align only by separator; a differing separator scores -10, between the weak -1
        // and the strong -20 used for nodes.
        if (a.GetSeparator() == b.GetSeparator())
        {
            return 1;
        }
        return -10;
    }

    /// <summary>
    /// Aligns two sequences of element settings by their separators.
    /// </summary>
    /// <param name="source">
    /// Source elements.
    /// </param>
    /// <param name="target">
    /// Target elements.
    /// </param>
    /// <returns>
    /// The source and the target aligned to one length, with nulls for gaps.
    /// </returns>
    public static List<T>[] Compare<T>(IList<T> source, IList<T> target) where T : ElementSettings
    {
        return new Groupdocs.Comparison.Common.SequenceAligner<T>(SettingsScore).Align(source, target);
    }
}

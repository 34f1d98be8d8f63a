using System.Reflection;
using Aspose.Words;

/// <summary>
/// Copies formatting between Word nodes or styles, also across documents.
/// </summary>
internal static class WordFormattingHelpers
{
    /// <summary>
    /// Copies every writable font property, the character style name included (by name).
    /// </summary>
    public static void CopyFontFormatting(Font source, Font target)
    {
        foreach (PropertyInfo property in typeof(Font).GetProperties())
        {
            if (property.CanWrite)
            {
                property.SetValue(target, property.GetValue(source, null), null);
            }
        }
    }

    /// <summary>
    /// Copies the indents, spacing, alignment and pagination settings; the style name stays.
    /// </summary>
    public static void CopyParagraphFormatting(ParagraphFormat source, ParagraphFormat target)
    {
        target.LeftIndent = source.LeftIndent;
        target.RightIndent = source.RightIndent;
        target.Alignment = source.Alignment;
        target.SpaceAfter = source.SpaceAfter;
        target.SpaceBefore = source.SpaceBefore;
        target.LineSpacing = source.LineSpacing;
        target.WidowControl = source.WidowControl;
        target.KeepTogether = source.KeepTogether;
        target.KeepWithNext = source.KeepWithNext;
    }
}

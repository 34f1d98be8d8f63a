/*
 * Deletes one style from a .docx file in place, removing both its definition in the styles part
 * and every run reference to it in the main document body.
 */
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using Style = DocumentFormat.OpenXml.Wordprocessing.Style;

internal static class WordStyleRemover
{
    public static void RemoveStyleFromFile(string inputDoc, string styleId)
    {
        using (WordprocessingDocument myDoc = WordprocessingDocument.Open(inputDoc, true))
        {
            StyleDefinitionsPart stylePart = myDoc.MainDocumentPart.StyleDefinitionsPart;
            if (stylePart != null)
            {
                // Only the first definition with this id is removed, and the styles part is saved
                // even if none matched.
                Style matchingStyle = stylePart.Styles.Descendants<Style>().FirstOrDefault(x => x.StyleId == styleId);
                if (matchingStyle != null)
                {
                    matchingStyle.Remove();
                }

                stylePart.Styles.Save();
            }

            // Copied to a list before removal so the tree is not changed while being enumerated;
            // headers and footers are not searched.
            var runStyles = myDoc.MainDocumentPart.Document.Descendants<RunStyle>().ToList();
            var styleForRemove = runStyles.FindAll(x => x.Val == styleId);

            styleForRemove.ForEach(x => x.Remove());
        }
    }
}

namespace Groupdocs.Comparison
{
    /// <summary>
    /// Kinds of comparison, by the kind of both documents.
    /// </summary>
    public enum ComparisonType
    {
        Undefined,
        WordsWords,
        SlidesSlides,
        CellsCells,
        PdfPdf,
        HtmlHtml
    }
}

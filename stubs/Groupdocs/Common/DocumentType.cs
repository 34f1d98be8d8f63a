// Stand-in for the platform's Groupdocs.Common document kinds.
namespace Groupdocs.Common
{
    /// <summary>
    /// Kinds of documents.
    /// </summary>
    public enum DocumentType
    {
        Undefined = 0,
        Invalid,
        Word,
        Slide,
        Cell,
        Pdf,
        Html,
        Image,
        Text,
        Presentation,
        Spreadsheet
    }
}

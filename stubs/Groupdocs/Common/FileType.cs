// Stand-in for the platform's Groupdocs.Common file types: each name is a file extension.
namespace Groupdocs.Common
{
    /// <summary>
    /// File types, named by their extension; Undefined is the value for no type.
    /// </summary>
    public enum FileType
    {
        Undefined = 0,
        DOC,
        DOCM,
        DOCX,
        DOT,
        DOTM,
        DOTX,
        RTF,
        ODT,
        OTT,
        TXT,
        WPD,
        XLS,
        XLSX,
        XLSM,
        ODS,
        OTS,
        PPT,
        PPTX,
        ODP,
        PNG,
        JPEG,
        BMP,
        PDF,
        HTML
    }
}

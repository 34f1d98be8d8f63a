// Stand-in for the platform's Groupdocs.Common type mapping: one document kind per extension.
using System;
using System.Collections.Generic;

namespace Groupdocs.Common
{
    /// <summary>
    /// Maps file extensions to document kinds and file types.
    /// </summary>
    public static class TypesMapper
    {
        private static readonly Dictionary<string, DocumentType> DocumentTypes = new Dictionary<string, DocumentType>(StringComparer.OrdinalIgnoreCase)
        {
            { "docx", DocumentType.Word }, { "dotx", DocumentType.Word }, { "docm", DocumentType.Word }, { "dotm", DocumentType.Word },
            { "txt", DocumentType.Word }, { "rtf", DocumentType.Word }, { "doc", DocumentType.Word }, { "odt", DocumentType.Word },
            { "pptx", DocumentType.Slide }, { "ppt", DocumentType.Slide }, { "odp", DocumentType.Slide },
            { "xlsx", DocumentType.Cell }, { "xls", DocumentType.Cell }, { "xlsm", DocumentType.Cell }, { "ods", DocumentType.Cell },
            { "pdf", DocumentType.Pdf },
            { "html", DocumentType.Html }, { "htm", DocumentType.Html },
            { "png", DocumentType.Image }, { "jpg", DocumentType.Image }, { "jpeg", DocumentType.Image }, { "bmp", DocumentType.Image }
        };

        /// <summary>
        /// Gets the document kinds of an extension given without its dot; none when it is unknown.
        /// </summary>
        public static DocumentType[] GetDocumentTypes(string extension)
        {
            DocumentType type;
            if (extension != null && DocumentTypes.TryGetValue(extension.TrimStart('.'), out type))
            {
                return new[] { type };
            }

            return new DocumentType[0];
        }

        /// <summary>
        /// Gets the file type named by an extension (with or without its dot).
        /// </summary>
        public static FileType GetFileType(string extension)
        {
            FileType type;
            if (extension != null && Enum.TryParse(extension.TrimStart('.'), true, out type))
            {
                return type;
            }

            return FileType.Undefined;
        }
    }
}

/*
 * Maps file paths and extensions to FileType and DocumentType values and back. Every path-based
 * lookup first takes the extension without its dot, so a path with no extension gives Undefined.
 */
using System;
using System.IO;
using System.Linq;
using Groupdocs.Common;

internal sealed class FileTypeResolver
{
    public FileTypeResolver()
    {
    }

    /// <summary>
    /// Example: report.DOCX gives the text DOCX, which ParseFileType then matches by name, ignoring
    /// case.
    /// </summary>
    internal static FileType ResolveFileType(string path)
    {
        string extension = GetExtensionWithoutDot(path);
        if (string.IsNullOrWhiteSpace(extension))
        {
            return FileType.Undefined;
        }

        return ParseFileType(extension);
    }

    /// <summary>
    /// Only a FileType name matches. Enum.TryParse also accepts numeric text, so an extension such
    /// as "3" is refused by name and gives Undefined.
    /// </summary>
    public static FileType ParseFileType(string value)
    {
        FileType result;
        if (!Enum.TryParse(value, true, out result) || !Enum.GetNames(typeof(FileType)).Contains(value, StringComparer.OrdinalIgnoreCase))
        {
            return FileType.Undefined;
        }

        return result;
    }

    /// <summary>
    /// Lower-cases the enum name; Undefined gives null.
    /// </summary>
    public static string GetExtension(FileType type)
    {
        if (type != FileType.Undefined)
        {
            return type.ToString().ToLowerInvariant();
        }

        return null;
    }

    /// <summary>
    /// For Undefined the extension is null, which makes Path.ChangeExtension remove the extension,
    /// so a.pdf becomes a.
    /// </summary>
    public static string ChangeFileExtension(string path, FileType type)
    {
        if (!string.IsNullOrWhiteSpace(path))
        {
            return Path.ChangeExtension(path, GetExtension(type));
        }

        return null;
    }

    /// <summary>
    /// Only an extension that the mapper ties to exactly one DocumentType gives a result; none or
    /// several give Undefined.
    /// </summary>
    public static DocumentType ResolveDocumentType(string path)
    {
        string extension = GetExtensionWithoutDot(path);
        if (string.IsNullOrWhiteSpace(extension))
        {
            return DocumentType.Undefined;
        }

        var documentTypes = Groupdocs.Common.TypesMapper.GetDocumentTypes(extension);
        if (documentTypes != null && documentTypes.Length == 1)
        {
            return documentTypes[0];
        }

        return DocumentType.Undefined;
    }

    /// <summary>
    /// Path.GetExtension keeps only the last extension, so a.tar.gz gives gz after the dot is
    /// trimmed.
    /// </summary>
    private static string GetExtensionWithoutDot(string path)
    {
        string extension =
            (string.IsNullOrEmpty(path) ? null : Path.GetExtension(path));

        return (extension ?? string.Empty).Trim('.');
    }
}

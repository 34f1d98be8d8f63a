/*
 * Finds users, documents and their files through services resolved from the StructureMap
 * container, maps documents to per-user local storage, and copies or converts files on disk. A
 * document's storage belongs to its owner: GetDocumentStorage looks up the owner and builds a
 * LocalFileStorage under the configured root with the owner's id as the folder name.
 * GetStoredFilePath and GetDocumentStream join that storage with the path from the document
 * management service. Most public lookups catch every exception, log it and return null, so
 * callers must check for null. ConvertAndSave, CopyToTempFile and IncrementVersion do not catch.
 */
using System;
using System.IO;
using Groupdocs.Auxiliary;
using Groupdocs.Common;
using Groupdocs.Core;
using Groupdocs.Core.Application;
using Groupdocs.Data;
using Groupdocs.Engine.Documents;
using Groupdocs.Logging;
using Groupdocs.Security;
using Groupdocs.Storage;
using StructureMap;
using Document = Groupdocs.Data.Document;

internal static class DocumentFileLocator
{
    /// <summary>
    /// Null when the setting is absent, and that null is passed on to LocalFileStorage as the root.
    /// </summary>
    public static string GetStorageRoot()
    {
        string value = AppConfig.GetValue(StringTable.asf(1286929102), null);
        return value;
    }

    public static IFileStorage GetUserStorage(User user)
    {
        try
        {
            return CreateLocalStorage(user.Id);
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929184), ex);
        }

        return null;
    }

    /// <summary>
    /// A document with no owner makes the Id access throw; the exception is caught and logged, and
    /// null is returned.
    /// </summary>
    public static IFileStorage GetDocumentStorage(Document document)
    {
        try
        {
            long ownerId = FindDocumentOwner(document.Id).Id;
            return CreateLocalStorage(ownerId);
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929184), ex);
        }

        return null;
    }

    public static IFileStorage CreateLocalStorage(long userId)
    {
        try
        {
            // Invariant culture keeps the folder name independent of the thread culture; for
            // example, 42 gives "42".
            return new LocalFileStorage(GetStorageRoot(), userId.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929184), ex);
        }

        return null;
    }

    public static string GetDocumentPath(Document document)
    {
        try
        {
            IDocumentManagementService instance =
                ObjectFactory.GetInstance<IDocumentManagementService>();

            string documentPath = instance.GetDocumentPath(document);
            return documentPath;
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929155), ex);
        }

        return null;
    }

    /// <summary>
    /// A null storage from the owner lookup makes MapFilePath throw; the exception is caught and
    /// null is returned.
    /// </summary>
    public static string GetStoredFilePath(Document document)
    {
        try
        {
            IFileStorage storage = GetDocumentStorage(document);
            string path = GetDocumentPath(document);
            return storage.MapFilePath(path);
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929155), ex);
        }

        return null;
    }

    /// <summary>
    /// Creates the target's folder when it is missing and overwrites any existing target file.
    /// Returns targetPath on success and null on any failure.
    /// </summary>
    public static string CopyFileSafely(string sourcePath, string targetPath)
    {
        try
        {
            string directoryName = Path.GetDirectoryName(targetPath);
            if (directoryName != null && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            File.Copy(sourcePath, targetPath, true);
            Logger.Debug(
                StringTable.asf(1286929277),
                sourcePath,
                targetPath);

            return targetPath;
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929227), ex);
        }

        return null;
    }

    public static Stream GetDocumentStream(Document document)
    {
        try
        {
            IFileStorage fileStorage = GetDocumentStorage(document);
            string path = GetDocumentPath(document);
            Stream file = fileStorage.GetFile(path);
            return file;
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929318), ex);
        }

        return null;
    }

    public static User FindDocumentOwner(decimal documentId)
    {
        try
        {
            IDocumentUserService instance =
                ObjectFactory.GetInstance<IDocumentUserService>();

            return instance.GetDocumentOwner(documentId);
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929286), ex);
        }

        return null;
    }

    public static User FindUser(long userId)
    {
        try
        {
            var instance = ObjectFactory.GetInstance<IUserService>();
            User user = instance.GetUser(userId);
            return user;
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929383), ex);
        }

        return null;
    }

    public static Document FindDocument(string documentKey)
    {
        try
        {
            IDocumentService instance =
                ObjectFactory.GetInstance<IDocumentService>();

            Document document = instance.GetDocument(documentKey);
            return document;
        }
        catch (Exception ex)
        {
            Logger.Error(StringTable.asf(1286929369), ex);
        }

        return null;
    }

    /// <summary>
    /// Nothing is caught here. When the types match, File.Copy without overwrite throws if
    /// targetPath already exists; a file asked onto itself is left as it is.
    /// </summary>
    internal static void ConvertAndSave(string sourcePath, FileType targetType, string targetPath)
    {
        Logger.Debug(StringTable.asf(1286915127), sourcePath, targetType);
        var sourceType = FileTypeResolver.ResolveFileType(sourcePath);
        if (sourceType == targetType)
        {
            Logger.Debug(StringTable.asf(1286915117));
            if (sourcePath != targetPath) File.Copy(sourcePath, targetPath);
            Logger.Debug(
                StringTable.asf(1286929277),
                sourcePath,
                targetPath);

            return;
        }

        Logger.Debug(StringTable.asf(1286915081), targetType);
        // Loads the source with its resolved type, then writes targetPath through the document
        // engine's SaveAs.
        var document = LoadDocument(sourcePath, sourceType);
        document.SaveAs(targetPath, targetType, null);
        Logger.Debug(
            StringTable.asf(1286915154), targetPath);
    }

    /// <summary>
    /// The file stream is closed as soon as CreateDocument returns, so the returned document is
    /// used after its source stream is closed.
    /// </summary>
    private static IDocument LoadDocument(string path, FileType type)
    {
        using (Stream stream = File.OpenRead(path))
        {
            return Groupdocs.Engine.Documents.DocumentsFactory.CreateDocument(stream, path, type);
        }
    }

    /// <summary>
    /// Copies the stored file into a new temporary folder named by a generated key, keeping the
    /// document's name. Returns null when the stored path cannot be found or the copy fails.
    /// </summary>
    internal static string CopyToTempFile(Document document)
    {
        string folderKey = KeyGenerator.Generate(64);
        var instance = TempFileStorage.Instance;
        string folderPath =
            instance.MapFilePath(instance.CreateFolder(folderKey));

        string copyPath = Path.Combine(folderPath, document.Name);
        // Path.Combine returns the name alone when the name is rooted, and a name such as ..\x.doc
        // climbs out of the folder; both resolve outside it and are refused before any copy.
        if (!IsInsideFolder(folderPath, copyPath))
        {
            throw new ArgumentException("Document name does not resolve to a file inside the temporary folder.");
        }

        string storedPath = GetStoredFilePath(document);
        return CopyFileSafely(storedPath, copyPath);
    }

    /// <summary>
    /// The trailing separator stops a sibling that shares a prefix from passing: with folder
    /// C:\t\a, the path C:\t\ab\f is checked against C:\t\a\ and refused. The comparison ignores
    /// case.
    /// </summary>
    private static bool IsInsideFolder(string folderPath, string path)
    {
        string root = Path.GetFullPath(folderPath)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    public static void IncrementVersion(Document document)
    {
        var instance = ObjectFactory.GetInstance<IDocumentVersionService>();
        var documentVersion = instance.GetDocumentHeadVersion(document.Id);
        // When there is no head version or it is 1, IncDocumentVersion runs here and again below,
        // so it runs twice; otherwise it runs once.
        if (documentVersion == null || documentVersion.Version == 1)
        {
            instance.IncDocumentVersion(document.Id, document.Name, null);
        }

        instance.IncDocumentVersion(document.Id, document.Name, null);
    }
}

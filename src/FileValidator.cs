/*
 * Checks file paths, dates and values before operations use them, and throws or logs when they are
 * off. RequireExistingFile and DeleteExistingFile both reject a blank path, then check for invalid
 * characters, then make the path absolute, and return that absolute path for the caller to keep.
 */
using System;
using System.IO;
using Groupdocs.Logging;

internal static class FileValidator
{
    /// <summary>
    /// Only path is checked; name appears only in the message, which lists every invalid character
    /// joined by a fixed separator.
    /// </summary>
    public static string ValidateFileName(string name, string path)
    {
        var invalidPathChars = Path.GetInvalidPathChars();
        var hasInvalidChars = path.IndexOfAny(invalidPathChars) >= 0;
        if (hasInvalidChars)
        {
            string message = string.Format(
                StringTable.asf(1286928739),
                name,
                string.Join(StringTable.asf(1286926431), invalidPathChars));
            throw new FormatException(message);
        }

        return path;
    }

    /// <summary>
    /// A relative path is resolved against the current working directory, and a warning is logged
    /// with both forms.
    /// </summary>
    public static string ResolveFullPath(string path)
    {
        if (!Path.IsPathRooted(path))
        {
            string fullPath = Path.GetFullPath(path);
            Logger.Warn(StringTable.asf(1286928718), path, fullPath);
            path = fullPath;
        }

        return path;
    }

    public static string RequireExistingFile(string name, string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentOutOfRangeException(
                string.Format(StringTable.asf(1286928780), name));
        }

        path = ValidateFileName(name, path);
        path = ResolveFullPath(path);
        // Throws InvalidOperationException when nothing exists at the absolute path.
        if (!File.Exists(path))
        {
            throw new InvalidOperationException(
                string.Format(StringTable.asf(1286928878), name, path));
        }

        return path;
    }

    public static string DeleteExistingFile(string name, string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentOutOfRangeException(
                string.Format(StringTable.asf(1286928780), name));
        }

        path = ValidateFileName(name, path);
        path = ResolveFullPath(path);
        // Deleting only when the file exists makes a missing file a no-op.
        if (File.Exists(path))
        {
            Logger.Debug(string.Format(StringTable.asf(1286928846), name, path));
            File.Delete(path);
        }

        return path;
    }

    /// <summary>
    /// default(DateTime) equals DateTime.MinValue; that value is replaced by the local time now and
    /// logged, and any other value is returned unchanged.
    /// </summary>
    public static DateTime DefaultIfUnset(string name, DateTime value)
    {
        if (value == default(DateTime))
        {
            DateTime now = DateTime.Now;
            Logger.Warn(StringTable.asf(1286928913), name, value, now);
            value = now;
        }

        return value;
    }

    public static void RequireNonNull(string name, object value)
    {
        if (value == null)
        {
            throw new InvalidOperationException(
                string.Format(StringTable.asf(1286928992), name));
        }
    }
}

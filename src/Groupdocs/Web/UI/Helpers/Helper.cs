using System;
using System.Globalization;
using System.IO;
using System.Web;
using Groupdocs.Core.Application;
using Groupdocs.Web.Helpers;
using Groupdocs.Web.UI.Properties;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Settings and small services of the viewer.
    /// </summary>
    public interface IHelper
    {
        /// <summary>
        /// Tells whether the requests of a configuration section are handled.
        /// </summary>
        bool IsRequestHandlingEnabled(string sectionName);

        /// <summary>
        /// Gets where the documents are kept.
        /// </summary>
        StorageProvider GetStorageProvider();

        /// <summary>
        /// Gets the custom storage of rendered files; null when they go to the cache folder.
        /// </summary>
        object GetCustomStorageProvider();

        /// <summary>
        /// Gets the page shown when an unlicensed viewer has used up its views.
        /// </summary>
        string UnlicensedViewCountExceededHtmlContents(bool isViewCountAllowed);

        /// <summary>
        /// Gets the page shown in place of the pages an unlicensed viewer does not show.
        /// </summary>
        string UnlicensedNotMoreThan2PagesHtmlContents(string downloadLink);

        /// <summary>
        /// Gets the content type of a file from its name.
        /// </summary>
        string GetImageMimeTypeFromFilename(string fileName);

        /// <summary>
        /// Gets the content type of a font file from its name.
        /// </summary>
        string GetFontMimeType(string fileName);

        /// <summary>
        /// Gets when this assembly was last changed.
        /// </summary>
        DateTime GetAssemblyLastModificationTime();

        /// <summary>
        /// Tells whether the assembly changed after the time of an If-Modified-Since header; true
        /// when the header is missing or unreadable.
        /// </summary>
        bool IsCachedResourceModified(string ifModifiedSinceHeader);
    }

    /// <summary>
    /// Settings and small services of the viewer: a section's requests are off when the application
    /// setting of its name is "false"; documents are kept in the file system, with no custom storage.
    /// </summary>
    public class Helper : IHelper
    {
        /// <inheritdoc />
        public bool IsRequestHandlingEnabled(string sectionName)
        {
            return !string.Equals(AppConfig.GetValue(sectionName, null), "false", StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public StorageProvider GetStorageProvider()
        {
            return StorageProvider.FileSystem;
        }

        /// <inheritdoc />
        public object GetCustomStorageProvider()
        {
            return null;
        }

        /// <inheritdoc />
        public string UnlicensedViewCountExceededHtmlContents(bool isViewCountAllowed)
        {
            return isViewCountAllowed ? string.Empty : string.Format(Resources.ViewCountExceededHtml, ViewCounter.MaxViews);
        }

        /// <inheritdoc />
        public string UnlicensedNotMoreThan2PagesHtmlContents(string downloadLink)
        {
            return string.Format(Resources.NotMoreThan2PagesHtml, HttpUtility.HtmlEncode(downloadLink));
        }

        /// <inheritdoc />
        public string GetImageMimeTypeFromFilename(string fileName)
        {
            return MimeMapping.GetMimeMapping(fileName);
        }

        /// <inheritdoc />
        public string GetFontMimeType(string fileName)
        {
            return MimeMapping.GetMimeMapping(fileName);
        }

        /// <inheritdoc />
        public DateTime GetAssemblyLastModificationTime()
        {
            return File.GetLastWriteTime(typeof(Helper).Assembly.Location);
        }

        /// <inheritdoc />
        public bool IsCachedResourceModified(string ifModifiedSinceHeader)
        {
            DateTime since;
            if (ifModifiedSinceHeader == null
                || !DateTime.TryParse(ifModifiedSinceHeader, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out since))
            {
                return true;
            }

            // The header has whole seconds only.
            DateTime modified = GetAssemblyLastModificationTime().ToUniversalTime();
            return modified.AddTicks(-(modified.Ticks % TimeSpan.TicksPerSecond)) > since;
        }
    }
}

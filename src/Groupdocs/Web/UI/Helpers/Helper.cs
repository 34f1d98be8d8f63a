using System;
using System.Globalization;
using System.IO;
using Groupdocs.Web.Helpers;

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
    /// Settings and small services of the viewer.
    /// </summary>
    public class Helper : IHelper
    {
        /// <inheritdoc />
        public bool IsRequestHandlingEnabled(string sectionName)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public StorageProvider GetStorageProvider()
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public object GetCustomStorageProvider()
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string UnlicensedViewCountExceededHtmlContents(bool isViewCountAllowed)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string UnlicensedNotMoreThan2PagesHtmlContents(string downloadLink)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetImageMimeTypeFromFilename(string fileName)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <inheritdoc />
        public string GetFontMimeType(string fileName)
        {
            throw new NotImplementedException("issue 10");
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

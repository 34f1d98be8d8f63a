using System.IO;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Applies the application's settings to the document components.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Configures the document components. Those of this build take no licence or option;
        /// what they need is the cache folder they render into (and the viewer logs into), which
        /// is made when value is true.
        /// </summary>
        public void ConfigureAspose(bool value)
        {
            if (value)
            {
                Directory.CreateDirectory(new RootPathFinder().GetCachePath());
            }
        }
    }
}

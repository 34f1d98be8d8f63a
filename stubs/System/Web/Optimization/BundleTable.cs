// Stand-in for System.Web.Optimization (not served here): the application-wide bundle settings.
using System.Web.Hosting;

namespace System.Web.Optimization
{
    /// <summary>
    /// Holds the application's bundles and the settings they are built with.
    /// </summary>
    public static class BundleTable
    {
        private static readonly BundleCollection bundles = new BundleCollection();

        /// <summary>
        /// Gets the application's bundles.
        /// </summary>
        public static BundleCollection Bundles
        {
            get { return bundles; }
        }

        /// <summary>
        /// Gets or sets the provider the bundled files are read through.
        /// </summary>
        public static VirtualPathProvider VirtualPathProvider { get; set; }

        /// <summary>
        /// Gets or sets the optimizations flag, read by the callers; bundles are always combined.
        /// </summary>
        public static bool EnableOptimizations { get; set; }
    }
}

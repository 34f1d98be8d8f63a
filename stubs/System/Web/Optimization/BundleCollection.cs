// Stand-in for System.Web.Optimization (not served here): the list of bundles.
using System.Collections.Generic;

namespace System.Web.Optimization
{
    /// <summary>
    /// The bundles of an application, in the order they were added, with the ignore list
    /// applied to their files.
    /// </summary>
    public sealed class BundleCollection : List<Bundle>
    {
        private readonly IgnoreList ignoreList = new IgnoreList();

        /// <summary>
        /// Gets the patterns of files left out of every bundle.
        /// </summary>
        public IgnoreList IgnoreList
        {
            get { return ignoreList; }
        }

        /// <summary>
        /// Gets the bundle served under an app-relative path, or null.
        /// </summary>
        /// <param name="bundleVirtualPath">The app-relative path ("~/...").</param>
        public Bundle GetBundleFor(string bundleVirtualPath)
        {
            return Find(b => string.Equals(b.Path, bundleVirtualPath, StringComparison.OrdinalIgnoreCase));
        }
    }
}

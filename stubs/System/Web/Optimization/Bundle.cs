// Stand-in for System.Web.Optimization (not served here): a bundle of files served under one
// virtual path.
using System.Collections.Generic;

namespace System.Web.Optimization
{
    /// <summary>
    /// Files served together under one virtual path, passed through the bundle's transforms.
    /// </summary>
    public class Bundle
    {
        private readonly List<string> files = new List<string>();
        private readonly List<IBundleTransform> transforms;

        /// <summary>
        /// Initializes a bundle.
        /// </summary>
        /// <param name="virtualPath">The app-relative path ("~/...") the bundle is served under.</param>
        /// <param name="transforms">The transforms applied to the combined content, in order.</param>
        public Bundle(string virtualPath, params IBundleTransform[] transforms)
        {
            Path = virtualPath;
            this.transforms = new List<IBundleTransform>(transforms);
        }

        /// <summary>
        /// Gets the app-relative path the bundle is served under.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Adds files to the bundle; they are combined in the order added.
        /// </summary>
        /// <param name="virtualPaths">The app-relative paths of the files.</param>
        /// <returns>This bundle.</returns>
        public virtual Bundle Include(params string[] virtualPaths)
        {
            files.AddRange(virtualPaths);
            return this;
        }
    }

    /// <summary>
    /// A bundle of scripts.
    /// </summary>
    public class ScriptBundle : Bundle
    {
        /// <summary>
        /// Initializes a script bundle.
        /// </summary>
        /// <param name="virtualPath">The app-relative path ("~/...") the bundle is served under.</param>
        public ScriptBundle(string virtualPath)
            : base(virtualPath)
        {
        }
    }
}

// Stand-in for System.Web.Optimization (not served here): a bundle of files served under one
// virtual path.
using System.Collections.Generic;
using System.IO;
using System.Web.Hosting;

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
        public Bundle Include(params string[] virtualPaths)
        {
            files.AddRange(virtualPaths);
            return this;
        }

        /// <summary>
        /// Builds the bundle's response: the files that exist and are not ignored, read through
        /// <see cref="BundleTable.VirtualPathProvider"/> and joined in order, then passed through
        /// the transforms.
        /// </summary>
        /// <param name="context">The request.</param>
        public BundleResponse GenerateBundleResponse(BundleContext context)
        {
            var parts = new List<string>();
            foreach (string file in files)
            {
                if (BundleTable.Bundles.IgnoreList.IsIgnored(file))
                {
                    continue;
                }

                VirtualFile virtualFile = BundleTable.VirtualPathProvider.GetFile(file.Substring(1));
                using (Stream stream = virtualFile == null ? null : virtualFile.Open())
                {
                    if (stream != null)
                    {
                        parts.Add(new StreamReader(stream).ReadToEnd());
                    }
                }
            }

            var response = new BundleResponse { Content = string.Join("\n", parts) };
            foreach (IBundleTransform transform in transforms)
            {
                transform.Process(context, response);
            }

            return response;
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
            : base(virtualPath, new ScriptTransform())
        {
        }

        /// <summary>
        /// Marks the content as script (it does not minify).
        /// </summary>
        private sealed class ScriptTransform : IBundleTransform
        {
            public void Process(BundleContext context, BundleResponse response)
            {
                response.ContentType = "text/javascript";
            }
        }
    }
}

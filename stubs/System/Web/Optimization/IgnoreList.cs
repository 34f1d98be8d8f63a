// Stand-in for System.Web.Optimization (not served here): patterns of files left out of bundles.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Web.Optimization
{
    /// <summary>
    /// When an ignore pattern applies.
    /// </summary>
    public enum OptimizationMode
    {
        /// <summary>
        /// Whether or not optimizations are enabled.
        /// </summary>
        Always
    }

    /// <summary>
    /// Wildcard patterns ("*" for any run of characters) of file names left out of bundles.
    /// </summary>
    public sealed class IgnoreList
    {
        private readonly List<string> patterns = new List<string>();

        /// <summary>
        /// Removes all patterns.
        /// </summary>
        public void Clear()
        {
            patterns.Clear();
        }

        /// <summary>
        /// Adds a pattern.
        /// </summary>
        /// <param name="item">The wildcard pattern of a file name.</param>
        /// <param name="mode">When the pattern applies; patterns always apply here.</param>
        public void Ignore(string item, OptimizationMode mode)
        {
            patterns.Add(item);
        }

        /// <summary>
        /// Gets whether a pattern matches the file name of a path.
        /// </summary>
        /// <param name="virtualPath">The path of the file.</param>
        public bool IsIgnored(string virtualPath)
        {
            string name = VirtualPathUtility.GetFileName(virtualPath);
            return patterns.Exists(p => Regex.IsMatch(name, "^" + Regex.Escape(p).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase));
        }
    }
}

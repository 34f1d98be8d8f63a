/*
 * Registers the comparison UI's script, style and image bundles with ASP.NET bundling, and
 * supplies the transform used for the style and image bundles. RegisterBundles first points
 * bundling at an embedded-resource path provider, forces optimization and resets the ignore list.
 * It then adds three bundles whose virtual paths and included files all come from
 * GroupdocsComparison.Url. When a style or image bundle is served, CssUrlRewriteTransform rewrites
 * a fixed set of image references to revision-specific paths and sets the response content type.
 */
using System;

using System.Web.Hosting;
using System.Web.Optimization;
using Groupdocs.Web.UI.Comparison;

internal static class BundleConfig
{
    public static void RegisterBundles()
    {
        // Bundles resolve their included paths through this provider, which is built around the
        // host's existing provider.
        BundleTable.VirtualPathProvider = new EmbeddedResourcePathProvider(HostingEnvironment.VirtualPathProvider);
        // Forces concatenation and transforms even when the site runs with debug compilation, so
        // the bundle URLs are always served as bundles.
        BundleTable.EnableOptimizations = true;

        BundleCollection bundles = BundleTable.Bundles;

        // Clearing drops the framework's default ignore patterns, so only the three patterns below
        // exclude files.
        bundles.IgnoreList.Clear();
        // OptimizationMode.Always excludes matching files from every bundle whether optimizations
        // are on or off.
        bundles.IgnoreList.Ignore("*Cache.js", OptimizationMode.Always);
        bundles.IgnoreList.Ignore("*Debug.css", OptimizationMode.Always);
        bundles.IgnoreList.Ignore("*Debug.js", OptimizationMode.Always);


        // ScriptBundle applies the standard JavaScript minifier, and the files are concatenated in
        // the order listed.
        var scriptsBundle = new ScriptBundle(GroupdocsComparison.Url("~/gd-comparison-scripts", false))
            .Include(
                GroupdocsComparison.Url("~/GroupdocsComparison/branch.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/resizer.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/keys.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/scrollable.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/scrollable.autoscroll.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/droppable.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/draganddrop.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/pane.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/selectable.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/menu.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/icons.menu.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/contextmenu.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.view.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.editable.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.shortcuts.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/filter.cell.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/filter.menu.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/grid.filter.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/grid.editable.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/grid.popup.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/grid.columnreorder.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/grid.columnresize.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/grid.columnsorter.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/grid.grouping.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/grid.cell-selection.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/grid.keyboardnavigation.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/grid.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/filtering/gpdcmp.filterbuilder.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/filtering/gpdcmp.item.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/widget/filteritemview.js", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/widget/filteritemsview.formatter.js", true), GroupdocsComparison.Url("~/GroupdocsComparison/widget/filteritemsview.js", true)
            );
        bundles.Add(scriptsBundle);

        // A plain Bundle that has only CssUrlRewriteTransform concatenates the CSS and rewrites
        // image URLs without minifying it.
        var stylesBundle = new Bundle(GroupdocsComparison.Url("~/gd-comparison-styles", false), new CssUrlRewriteTransform())
            .Include(
                GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.main.css", true), GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.menu.css", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.common.css", true), GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.office2007.css", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.flat.css", true), GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.toolbar.css", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/spreadsheet.uploadprogress.css", true), GroupdocsComparison.Url("~/GroupdocsComparison/grid.common.css", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/grid.common.css", true), GroupdocsComparison.Url("~/GroupdocsComparison/grid.flat.css", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/FileBrowserForm.css", true), GroupdocsComparison.Url("~/GroupdocsComparison/filtering/gpdcmp.filterbuilder.css", true),
                GroupdocsComparison.Url("~/GroupdocsComparison/widget/filteritemview.css", true)
            );
        bundles.Add(stylesBundle);

        // Uses the same transform but labels the response image/png, and the URL rewrite still
        // runs over the concatenated content.
        var comparisonAssetsBundle = new Bundle(GroupdocsComparison.Url("~/gd-comparison-assets", false), new CssUrlRewriteTransform("image/png"))
            .Include(
                GroupdocsComparison.Url("~/GroupdocsComparison/_groupdocs/align-center.png", true), GroupdocsComparison.Url("~/GroupdocsComparison/_groupdocs/align-justify.png", true), 
                GroupdocsComparison.Url("~/GroupdocsComparison/_groupdocs/align-left.png", true), GroupdocsComparison.Url("~/GroupdocsComparison/_groupdocs/align-right.png", true)
            );
        bundles.Add(comparisonAssetsBundle);
    }

    /// <summary>
    /// Bundle transform that prefixes known image URLs in the bundled content with a revision
    /// folder and sets the content type chosen at construction.
    /// </summary>
    public sealed class CssUrlRewriteTransform : IBundleTransform
    {
        private readonly string m_contentType;

        /// <summary>
        /// Defaults to text/css, while the image bundle passes image/png.
        /// </summary>
        public CssUrlRewriteTransform(string contentType = "text/css")
        {
            m_contentType = contentType;
        }

        public void Process(BundleContext context, BundleResponse response)
        {
            // A null response throws before the cache headers or the content are touched.
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // Sets Last-Modified from the bundle's file dependencies so that clients can
            // revalidate.
            context.HttpContext.Response.Cache.SetLastModifiedFromFileDependencies();
    
            // For example, a revision of R gives /GroupdocsComparison-R/.
            string revisionPath = string.Format("/GroupdocsComparison-{0}/", GroupdocsComparison.Revision());

            // Each pattern captures url( plus an optional single quote, then the image path, and
            // puts revisionPath between them, so url('_spreadsheet/sprite.png') becomes
            // url('/GroupdocsComparison-R/_spreadsheet/sprite.png'). Matching ignores case.
            // Double-quoted URLs and paths with any prefix, such as ../, do not match and are left
            // unchanged.
            response.Content = System.Text.RegularExpressions.Regex.Replace(response.Content, @"(url\('{0,1})(_spreadsheet/sprite.png)", "$1" + revisionPath + @"$2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            response.Content = System.Text.RegularExpressions.Regex.Replace(response.Content, @"(url\('{0,1})(_grid/anchor.png)", "$1" + revisionPath + @"$2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            response.Content = System.Text.RegularExpressions.Regex.Replace(response.Content, @"(url\('{0,1})(_shared/group.png)", "$1" + revisionPath + @"$2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            response.Content = System.Text.RegularExpressions.Regex.Replace(response.Content, @"(url\('{0,1})(_shared/panebar.png)", "$1" + revisionPath + @"$2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            response.Content = System.Text.RegularExpressions.Regex.Replace(response.Content, @"(url\('{0,1})(_shared/icons/icons.png)", "$1" + revisionPath + @"$2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // Set last, so the rewritten content is served with the type chosen at construction.
            response.ContentType = m_contentType;
        }
    }
}

using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Optimization;
using System.Web.Routing;
using Groupdocs.Web.UI.Comparison.InternalRouteHandlers;

namespace Groupdocs.Web.UI.Comparison.InternalHttpHandlers
{
    /// <summary>
    /// Serves the comparison's client files embedded in this assembly: single files under the
    /// static route (whose defaults hold the ResourceFlag's value), and on the dependencies
    /// route the scripts bundle.
    /// </summary>
    internal sealed class EmbeddedResourceHttpHandler : IHttpHandler
    {
        private readonly RouteData _routeData;

        /// <summary>
        /// Initializes the handler of one request.
        /// </summary>
        /// <param name="routeData">The request's route data.</param>
        public EmbeddedResourceHttpHandler(RouteData routeData)
        {
            _routeData = routeData;
        }

        /// <summary>
        /// Gets false: a handler serves one request.
        /// </summary>
        public bool IsReusable
        {
            get { return false; }
        }

        /// <summary>
        /// Serves the requested file, or 404 when there is none.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;
            if (!_routeData.Values.ContainsKey(nameof(ResourceFlag<bool>.Value)))
            {
                Bundle bundle = BundleTable.Bundles.GetBundleFor(GroupdocsComparison.Url("~/gd-comparison-scripts", false));
                BundleResponse bundleResponse = bundle.GenerateBundleResponse(new BundleContext(new HttpContextWrapper(context)));
                response.ContentType = bundleResponse.ContentType;
                response.Write(bundleResponse.Content);
                return;
            }

            string file = (string)_routeData.Values[GroupdocsRoute.PathKey];
            VirtualFile virtualFile = string.IsNullOrEmpty(file) ? null : BundleTable.VirtualPathProvider.GetFile(GroupdocsComparison.Url("~/GroupdocsComparison/" + file, true).Substring(1));
            using (Stream stream = virtualFile == null ? null : virtualFile.Open())
            {
                if (stream == null)
                {
                    response.StatusCode = 404;
                    return;
                }

                response.ContentType = MimeMapping.GetMimeMapping(file);
                stream.CopyTo(response.OutputStream);
            }
        }
    }
}

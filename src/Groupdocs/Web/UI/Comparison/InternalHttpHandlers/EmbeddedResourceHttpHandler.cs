using System;
using System.Web;
using System.Web.Routing;

namespace Groupdocs.Web.UI.Comparison.InternalHttpHandlers
{
    /// <summary>
    /// Serves the comparison's client files embedded in this assembly: the bundles and single
    /// files.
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
        /// Serves the requested file.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}

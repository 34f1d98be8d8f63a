using System;
using System.Web;
using System.Web.Routing;

namespace Groupdocs.Web.UI.Comparison.InternalHttpHandlers
{
    /// <summary>
    /// Answers the comparison service's requests.
    /// </summary>
    internal sealed class ServiceHttpHandler : IHttpHandler
    {
        private readonly RouteData _routeData;

        /// <summary>
        /// Initializes the handler of one request.
        /// </summary>
        /// <param name="routeData">The request's route data.</param>
        public ServiceHttpHandler(RouteData routeData)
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
        /// Answers the request.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}

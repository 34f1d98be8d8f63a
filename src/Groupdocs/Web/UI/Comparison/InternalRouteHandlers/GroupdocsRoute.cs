using System.Web.Routing;

namespace Groupdocs.Web.UI.Comparison.InternalRouteHandlers
{
    /// <summary>
    /// A route of the comparison's own requests: it answers its URL and every URL under it (the
    /// rest goes to the route value "path"), and it never makes the URLs of other routes' actions.
    /// </summary>
    internal sealed class GroupdocsRoute : Route
    {
        /// <summary>
        /// The key of the route value holding the rest of the URL.
        /// </summary>
        internal const string PathKey = "path";

        /// <summary>
        /// Initializes the route.
        /// </summary>
        /// <param name="url">The URL pattern.</param>
        /// <param name="defaults">The route values given to the handler.</param>
        /// <param name="routeHandler">The handler.</param>
        public GroupdocsRoute(string url, RouteValueDictionary defaults, IRouteHandler routeHandler)
            : base(url + "/{*" + PathKey + "}", defaults, routeHandler)
        {
        }

        /// <summary>
        /// Makes no URL, so that URLs of other routes are not taken over by this one.
        /// </summary>
        public override VirtualPathData GetVirtualPath(RequestContext requestContext, RouteValueDictionary values)
        {
            return null;
        }
    }
}

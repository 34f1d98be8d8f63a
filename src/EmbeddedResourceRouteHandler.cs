using System.Web;
using System.Web.Routing;

/// <summary>
/// Route handler for embedded resources.
/// </summary>
internal sealed class EmbeddedResourceRouteHandler : IRouteHandler
{
    /// <summary>
    /// Provides the object that processes the request.
    /// </summary>
    /// <param name="requestContext">
    /// The request context.
    /// </param>
    /// <returns>
    /// The HTTP handler.
    /// </returns>
    IHttpHandler IRouteHandler.GetHttpHandler(RequestContext requestContext)
    {
        // A new handler is built for every request and carries that request's route data,
        // including the defaults the route registered.
        return new Groupdocs.Web.UI.Comparison.InternalHttpHandlers.EmbeddedResourceHttpHandler(requestContext.RouteData);
    }
}

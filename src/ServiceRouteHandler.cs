using System.Web;
using System.Web.Routing;

/// <summary>
/// Route handler for service actions.
/// </summary>
internal sealed class ServiceRouteHandler : IRouteHandler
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
        // A new service handler is created per request and receives only the route data, not the
        // whole request context.
        return new Groupdocs.Web.UI.Comparison.InternalHttpHandlers.ServiceHttpHandler(requestContext.RouteData);
    }
}

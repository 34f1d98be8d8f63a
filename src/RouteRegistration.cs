using System.Web.Routing;

/// <summary>
/// Registration of the comparison routes.
/// </summary>
internal static class RouteRegistration
{
    /// <summary>
    /// Registers the routes.
    /// </summary>
    public static void RegisterRoutes()
    {
        // bundles route
        RouteTable.Routes.Insert(
            0,
            new Groupdocs.Web.UI.Comparison.InternalRouteHandlers.GroupdocsRoute(
                Groupdocs.Web.UI.Comparison.GroupdocsComparisonSettings.ClientFilesPrefix + "bundles/dependencies",
                new RouteValueDictionary(new EmptyMarker()),
                new EmbeddedResourceRouteHandler()));

        // service action route
        RouteTable.Routes.Insert(
            0,
            new Groupdocs.Web.UI.Comparison.InternalRouteHandlers.GroupdocsRoute(
                Groupdocs.Web.UI.Comparison.GroupdocsComparisonSettings.ClientFilesPrefix + "services/compare",
                new RouteValueDictionary(new EmptyMarker()),
                new ServiceRouteHandler()));

        // resources route
        RouteTable.Routes.Insert(
            0,
            new Groupdocs.Web.UI.Comparison.InternalRouteHandlers.GroupdocsRoute(
                Groupdocs.Web.UI.Comparison.GroupdocsComparisonSettings.ClientFilesPrefix + "static",
                new RouteValueDictionary(new ResourceFlag<bool>(true)),
                new EmbeddedResourceRouteHandler()));
    }
}

using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.Routing;
using Groupdocs.Web.UI.Comparison;
using Xunit;

/// <summary>
/// The comparison's routes and handlers driven in-process (no web server): the routes of
/// RouteTable are matched against a request path as the routing module does, and the handler
/// answers into a string.
/// </summary>
public class WebTests
{
    static WebTests()
    {
        GroupdocsComparison.Start();
    }

    private static string Request(string path, string query, out HttpContext context)
    {
        var body = new StringWriter();
        context = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), path, query, body));
        var routed = new PathOnly("~/" + path);
        RouteData route = RouteTable.Routes.Select(r => r.GetRouteData(routed)).First(r => r != null);
        route.RouteHandler.GetHttpHandler(new RequestContext(routed, route)).ProcessRequest(context);
        context.Response.Flush();
        return body.ToString();
    }

    /// <summary>
    /// A request known by its app-relative path only (a request outside a host has none).
    /// </summary>
    private sealed class PathOnly : HttpContextBase
    {
        private readonly PathRequest request;

        public PathOnly(string path)
        {
            request = new PathRequest(path);
        }

        public override HttpRequestBase Request
        {
            get { return request; }
        }

        private sealed class PathRequest : HttpRequestBase
        {
            private readonly string path;

            public PathRequest(string path)
            {
                this.path = path;
            }

            public override string AppRelativeCurrentExecutionFilePath
            {
                get { return path; }
            }

            public override string PathInfo
            {
                get { return ""; }
            }
        }
    }

    [Fact]
    public void ServiceAnswersARefusedCallWithItsContractResponse()
    {
        HttpContext context;
        string body = Request("gd-comparison/services/compare", "action=document_details&userId=bad&guid=missing", out context);

        Assert.Equal(400, context.Response.StatusCode);
        Assert.Equal("application/json", context.Response.ContentType);
        Assert.Equal("{\"code\":1,\"error_message\":\"User id [bad] is invalid\",\"result\":null}", body);
    }

    [Fact]
    public void ServesEmbeddedFilesAndBundles()
    {
        HttpContext context;
        Assert.Equal("/* branch.js: placeholder */\n", Request("gd-comparison/static/branch.js", "", out context));
        Assert.Equal("application/javascript", context.Response.ContentType);

        string scripts = Request("gd-comparison/bundles/dependencies", "", out context);
        Assert.Equal("text/javascript", context.Response.ContentType);
        Assert.StartsWith("/* branch.js: placeholder */\n\n/* resizer.js: placeholder */", scripts);
        Assert.EndsWith("/* filteritemsview.js: placeholder */\n", scripts);

        var styles = System.Web.Optimization.BundleTable.Bundles.GetBundleFor("~/gd-comparison-styles")
            .GenerateBundleResponse(new System.Web.Optimization.BundleContext(new HttpContextWrapper(context)));
        Assert.Equal("text/css", styles.ContentType);
        Assert.StartsWith("/* spreadsheet.main.css: placeholder */\n\n/* spreadsheet.menu.css", styles.Content);
    }
}

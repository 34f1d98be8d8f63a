/*
 * Drives the comparison service and the static routes registered by GroupdocsComparison.Start
 * through RouteTable and their handlers, without a web server, and checks the exact JSON, status
 * codes and content types. Documents come from the shared store of PlatformTests, and results are
 * made with the facade before the service reads or updates their changes.
 */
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
    /// <summary>
    /// Runs once before any test here, so RouteTable and BundleTable hold the comparison's routes
    /// and bundles.
    /// </summary>
    static WebTests()
    {
        GroupdocsComparison.Start();
    }

    /// <summary>
    /// Builds an HttpContext whose output goes into body: a GET, or a JSON POST when posted is
    /// given. It picks the first route whose data match the path, as routing does, lets that
    /// route's handler answer, then flushes so the buffered response reaches body before it is
    /// read. If no route matches the path, First throws.
    /// </summary>
    private static string Request(string path, string query, out HttpContext context, string posted = null)
    {
        var body = new StringWriter();
        context = new HttpContext(posted == null ? new SimpleWorkerRequest("/", Path.GetTempPath(), path, query, body) : new Post(path, query, body, posted));
        // Routes match on AppRelativeCurrentExecutionFilePath plus PathInfo, which is all that
        // PathOnly supplies.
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

            /// <summary>
            /// Empty, so the whole request path is matched through the app-relative path.
            /// </summary>
            public override string PathInfo
            {
                get { return ""; }
            }
        }
    }

    /// <summary>
    /// A request that posts a JSON body.
    /// </summary>
    private sealed class Post : SimpleWorkerRequest
    {
        private readonly byte[] body;

        public Post(string page, string query, TextWriter output, string body) : base("/", Path.GetTempPath(), page, query, output)
        {
            this.body = System.Text.Encoding.UTF8.GetBytes(body);
        }

        public override string GetHttpVerbName()
        {
            return "POST";
        }

        public override byte[] GetPreloadedEntityBody()
        {
            return body;
        }

        public override bool IsEntireEntityBodyIsPreloaded()
        {
            return true;
        }

        /// <summary>
        /// The content length and type come from the posted body so that ASP.NET reads it as JSON;
        /// other headers fall back to the base request.
        /// </summary>
        public override string GetKnownRequestHeader(int index)
        {
            return index == HeaderContentLength ? body.Length.ToString() : index == HeaderContentType ? "application/json" : base.GetKnownRequestHeader(index);
        }
    }

    [Fact]
    public void ServiceAnswersEachActionWithItsContractResponse()
    {
        Groupdocs.Data.User user = PlatformTests.Store.AddUser();
        Groupdocs.Data.Document source = PlatformTests.AddDocx(user, "web-old.docx", "one two three");
        Groupdocs.Data.Document target = PlatformTests.AddDocx(user, "web-new.docx", "one three");
        HttpContext context;
        string service = "gd-comparison/services/compare";

        Assert.Equal("{\"code\":0,\"error_message\":null,\"result\":{\"guid\":\"" + source.Guid + "\",\"name\":\"web-old.docx\",\"supported\":true}}",
            Request(service, "action=document_details&userId=" + user.Guid + "&guid=" + source.Guid, out context));
        Assert.Equal("application/json", context.Response.ContentType);

        // The billing stand-in answers unpaid, so scheduling is refused.
        Assert.Contains("\"code\":1,\"error_message\":\"Not enough resources", Request(service, "action=compare&userId=" + user.Guid + "&sourceFileId=" + source.Guid + "&targetFileId=" + target.Guid, out context));
        // A refused call also sets status 400 alongside code 1.
        Assert.Equal(400, context.Response.StatusCode);

        // The service reads the changes of a persisted result, so the comparison is made and
        // persisted through the facade first.
        var comparison = Groupdocs.Comparison.ComparisonContextFactory.Create(new Groupdocs.Storage.LocalFileStorage(PlatformTests.Root, user.Id.ToString()), "web", user.Id, source.Guid, target.Guid);
        Groupdocs.Comparison.ComparisonApiFacade.Compare(comparison);
        string result = Groupdocs.Comparison.ComparisonApiFacade.PersistComparisonResult(comparison).OutputDocument.Guid;
        string changes = Request(service, "action=changes&resultFileId=" + result, out context);
        // The removal of "two " is listed with id 1, type 3 and a page size of 595 by 842.
        Assert.Contains("\"id\":1,\"page\":{\"h\":842,\"id\":1,\"w\":595},\"styleChanges\":[],\"text\":\"two \",\"type\":3", changes);

        // The posted JSON sets action 1 on change 1 of type 3; the answer echoes the result id,
        // and the next listing is empty.
        Assert.Equal("{\"code\":0,\"error_message\":null,\"result\":{\"result_file_Id\":\"" + result + "\"}}",
            Request(service, "action=update_changes&resultFileId=" + result, out context, "[{\"id\":1,\"type\":3,\"action\":1}]"));
        Assert.Contains("\"changes\":[],", Request(service, "action=changes&resultFileId=" + result, out context));
    }

    [Fact]
    public void ServesEmbeddedFilesAndBundles()
    {
        HttpContext context;
        Assert.Equal("/* branch.js: placeholder */\n", Request("gd-comparison/static/branch.js", "", out context));
        Assert.Equal("application/javascript", context.Response.ContentType);

        string scripts = Request("gd-comparison/bundles/dependencies", "", out context);
        Assert.Equal("text/javascript", context.Response.ContentType);
        // A bundle joins its files in order with an extra newline between them, so each file's own
        // "\n" is followed by a blank line.
        Assert.StartsWith("/* branch.js: placeholder */\n\n/* resizer.js: placeholder */", scripts);
        Assert.EndsWith("/* filteritemsview.js: placeholder */\n", scripts);

        // The style bundle is built directly from BundleTable rather than through a route.
        var styles = System.Web.Optimization.BundleTable.Bundles.GetBundleFor("~/gd-comparison-styles")
            .GenerateBundleResponse(new System.Web.Optimization.BundleContext(new HttpContextWrapper(context)));
        Assert.Equal("text/css", styles.ContentType);
        Assert.StartsWith("/* spreadsheet.main.css: placeholder */\n\n/* spreadsheet.menu.css", styles.Content);

        // The rewrite puts "/GroupdocsComparison-" and the library's revision in front of a
        // relative url, so "_shared/group.png" becomes
        // "/GroupdocsComparison-<revision>/_shared/group.png".
        var css = new System.Web.Optimization.BundleResponse { Content = "a{background:url('_shared/group.png')}" };
        new BundleConfig.CssUrlRewriteTransform().Process(new System.Web.Optimization.BundleContext(new HttpContextWrapper(context)), css);
        Assert.Equal("a{background:url('/GroupdocsComparison-" + GroupdocsComparison.Revision() + "/_shared/group.png')}", css.Content);
    }
}

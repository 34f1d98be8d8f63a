/*
 * Starts the site once, in its own application domain, and reaches it only through Host. Get runs
 * a request there and returns the raw response bytes, and Browse calls the controller there
 * directly. The test views a four-page PDF, fetches a page image and page HTML, lists the storage
 * and asks for a missing file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

/// <summary>
/// The document viewer in a site hosted in-process as the web start lays it out: bin/ with the
/// library, a Web.config naming the storage and cache folders, a 4-page PDF in the storage.
/// Requests go through ASP.NET, the library's start (routes) and MVC to the viewer controller.
/// </summary>
public class ViewerTests
{
    /// <summary>
    /// Started once, when ViewerTests is first used; every request below goes through this one
    /// site.
    /// </summary>
    private static readonly Site Host = Site.Start();

    /// <summary>
    /// The site's side: answers a request with its body.
    /// </summary>
    public sealed class Site : MarshalByRefObject
    {
        /// <summary>
        /// Lays out a site folder and hosts it. Each DLL beside the tests is copied to bin so the
        /// new domain can load Site and the library, and Web.config places the storage and cache
        /// inside the folder. CreateApplicationHost returns a proxy, which is why Site derives from
        /// MarshalByRefObject.
        /// </summary>
        public static Site Start()
        {
            string root = Path.Combine(Path.GetTempPath(), "viewer-site" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "bin"));
            Directory.CreateDirectory(Path.Combine(root, "storage"));
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                File.Copy(file, Path.Combine(root, "bin", Path.GetFileName(file)));
            }

            File.WriteAllText(Path.Combine(root, "Web.config"), string.Format(
                "<configuration><appSettings><add key=\"GroupdocsViewer.RootStoragePath\" value=\"{0}/storage\"/>"
                + "<add key=\"GroupdocsViewer.CachePath\" value=\"{0}/cache\"/></appSettings></configuration>", root));
            File.WriteAllText(Path.Combine(root, "storage", "four.pdf"), Pdf(4));
            return (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", root);
        }

        /// <summary>
        /// Drops the leading slashes and splits off the query, so "/a/b?x=1" becomes page "a/b"
        /// with the query "x=1"; the response body is collected by Request.
        /// </summary>
        public byte[] Get(string url)
        {
            string[] parts = url.TrimStart('/').Split('?');
            var request = new Request(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
            HttpRuntime.ProcessRequest(request);
            return request.Body.ToArray();
        }

        /// <summary>
        /// Lists the storage folder through a controller made with the site's root path finder.
        /// </summary>
        public string Browse()
        {
            var controller = new Groupdocs.Web.UI.Controllers.GroupdocsViewerController(new Groupdocs.Web.UI.Helpers.RootPathFinder());
            var data = (Groupdocs.Web.Helpers.JSON.FileBrowserTreeDataJS)((System.Web.Mvc.JsonResult)controller.LoadFileBrowserTreeData("")).Data;
            return string.Join(",", data.nodes.Select(node => node.name));
        }

        /// <summary>
        /// Overrides SendResponseFromMemory so that binary bodies such as PNG images are kept byte
        /// for byte in Body, while the TextWriter.Null output receives nothing.
        /// </summary>
        private sealed class Request : SimpleWorkerRequest
        {
            public readonly MemoryStream Body = new MemoryStream();

            public Request(string page, string query)
                : base(page, query, TextWriter.Null)
            {
            }

            public override void SendResponseFromMemory(byte[] data, int length)
            {
                Body.Write(data, 0, length);
            }
        }
    }

    /// <summary>
    /// A PDF of Letter pages, each showing "Page n".
    /// </summary>
    private static string Pdf(int pages)
    {
        // Objects are numbered 1 for the catalog, 2 for the page tree and 3 for the font; for page
        // i (counting from 0), the page is object 4 + 2i and its content is 5 + 2i, matching the
        // Kids references. Length 37 fits the content stream for page numbers 1 to 9.
        var objects = new[] { "<</Type/Catalog/Pages 2 0 R>>", "<</Type/Pages/Count " + pages + "/Kids[" + string.Join(" ", Enumerable.Range(0, pages).Select(i => (4 + 2 * i) + " 0 R")) + "]>>", "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>" }
            .Concat(Enumerable.Range(0, pages).SelectMany(i => new[]
            {
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 612 792]/Resources<</Font<</F1 3 0 R>>>>/Contents " + (5 + 2 * i) + " 0 R>>",
                "<</Length 37>>stream\nBT /F1 24 Tf 72 700 Td (Page " + (i + 1) + ") Tj ET\nendstream"
            })).ToArray();
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new StringBuilder();
        for (int i = 0; i < objects.Length; i++)
        {
            // Each xref entry records where its object starts, which is the builder's length
            // before the object is appended; all the text is ASCII, so characters count as bytes.
            offsets.AppendFormat("{0:D10} 00000 n \n", pdf.Length);
            pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
        }

        // pdf.Length is read before this append runs, so startxref gives the offset of the "xref"
        // line.
        return pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n{1}trailer\n<</Size {0}/Root 1 0 R>>\nstartxref\n{2}\n%%EOF\n",
            objects.Length + 1, offsets, pdf.Length).ToString();
    }

    private static string Text(string url)
    {
        return Encoding.UTF8.GetString(Host.Get(url));
    }

    [Fact]
    public void ViewsADocumentWithinTheUnlicensedLimits()
    {
        string view = Text("/document-viewer/ViewDocument?guid=four.pdf&width=306");
        // The four-page file is reported as three pages, and page index 2 answers with a "2 pages
        // only" notice; these are the unlicensed limits in the test's name.
        Assert.Contains("\"pageCount\":3,", view);
        Assert.Contains("\"piracyCheck\":false,", view);
        string[] pages = Regex.Match(view, "\"pageUrls\":\\[([^\\]]*)").Groups[1].Value.Split(',');
        Assert.Equal(3, pages.Length);

        byte[] png = Host.Get(new Uri(pages[2].Trim('"').Replace("\\u0026", "&")).PathAndQuery);
        Assert.Equal("PNG", Encoding.ASCII.GetString(png, 1, 3));
        Assert.Equal(new byte[] { 0, 0, 1, 50, 0, 0, 1, 140 }, png.Skip(16).Take(8));

        Assert.Contains("Page 2", Text("/document-viewer/GetDocumentPageHtml?path=four.pdf&pageIndex=1&usePngImages=false"));
        Assert.Contains("2 pages only", Text("/document-viewer/GetDocumentPageHtml?path=four.pdf&pageIndex=2&usePngImages=false"));

        Assert.Contains("\"name\":\"four.pdf\",\"type\":\"file\"", Text("/document-viewer/LoadFileBrowserTreeData?path="));
        Assert.StartsWith("{\"success\":false,", Text("/document-viewer/ViewDocument?guid=none.pdf"));
        Assert.Equal("four.pdf", Host.Browse());
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Groupdocs.Comparison;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

public class HtmlComparisonTests
{
    // A page of the given size whose path elements carry the given path data.
    private static MemoryStream Page(params string[] paths)
    {
        var page = new XElement(
            "page",
            new XAttribute(StringTable.asf(1286930282), 800),
            new XAttribute(StringTable.asf(1286930262), 600),
            paths.Select(path => new XElement(StringTable.asf(1286930274), new XAttribute(StringTable.asf(1286930346), path))));
        return new MemoryStream(Encoding.UTF8.GetBytes(page.ToString()));
    }

    [Fact]
    public void PlainContextReportMarksAndListsAddedAndRemovedTokens()
    {
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root);
        string next = StringTable.asf(1286930187);
        var context = new Context(
            root,
            "html",
            new ComparingDocument("a.html", Page("M 10,20" + next + "L 30,20", "M 50,60")),
            new ComparingDocument("b.html", Page("M 10.0005,20" + next + "L 30,20", "M 70,80")));

        var comparison = ComparisonApiFacade.Compare(context);

        string report = File.ReadAllText(context.OutputFile);
        var marks = XDocument.Parse(report.Substring(report.IndexOf('<'), report.LastIndexOf('>') - report.IndexOf('<') + 1))
            .Descendants(StringTable.asf(1286930274))
            .Select(e => e.Attribute(StringTable.asf(1286930346)).Value.Substring(0, 7) + "=" + e.Attribute(StringTable.asf(1286928474)).Value);
        Assert.Equal(
            new[] { "M 10,20=" + StringTable.asf(1286928421), "M 50,60=" + StringTable.asf(1286928443), "M 70,80=" + StringTable.asf(1286928414) },
            marks);

        var changes = ComparisonApiFacade.GetChanges(comparison);
        Assert.Equal(
            new[] { "Delete 1 800x600 50,60,5,5", "Insert 1 800x600 70,80,5,5" },
            changes.Select(c => string.Format("{0} {1} {2}x{3} {4},{5},{6},{7}", c.Type, c.Page.Id, c.Page.Width, c.Page.Height, c.Box.X, c.Box.Y, c.Box.Width, c.Box.Height)));
    }

    [Fact]
    public void AnUnpairedDuplicateTokenIsAChange()
    {
        var removed = new DocumentComparer(Page("M 1,1", "M 1,1", "M 5,5"), Page("M 1,1", "M 5,5")).GetChanges();
        var added = new DocumentComparer(Page("M 1,1"), Page("M 1,1", "M 1,1")).GetChanges();

        Assert.Equal(new[] { "Delete" }, removed.Select(c => c.TypeStr));
        Assert.Equal(new[] { "Insert" }, added.Select(c => c.TypeStr));
    }

    [Fact]
    public void J7HtmlFilesCompareAsWordDocuments()
    {
        string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        Func<string, string, string, ComparingDocument> html = (name, text, items) =>
        {
            File.WriteAllText(Path.Combine(root, name), "<!DOCTYPE html><html><head><title>T</title></head><body>\n<h1>Fruit</h1>\n<p>The " + text
                + " fox&amp;co.</p><ul>" + items + "</ul><table><tr><td>one</td><td>two</td></tr></table></body></html>");
            return new ComparingDocument(Path.Combine(root, name));
        };
        Context context = ComparisonContextFactory.Create(root, "html", html("a.html", "quick brown", "<li>apples</li>"),
            html("b.html", "quick red", "<li>apples</li>\n<li>plums</li>"));

        IComparison comparison = ComparisonApiFacade.Compare(context, p => { });

        Assert.EndsWith(".html", context.OutputFile);
        using (WordprocessingDocument package = WordprocessingDocument.Open(context.OutputFile, false))
        {
            W.Body body = package.MainDocumentPart.Document.Body;
            Assert.Equal(new[] { "Fruit", "The quick brownred fox&co.", "apples", "plums", "one", "two" }, body.Descendants<W.Paragraph>().Select(p => p.InnerText));
            Assert.Equal(new[] { "brown", "red", "plums" }, body.Descendants<W.CustomXmlRun>().Select(m => m.InnerText));
        }
        Assert.Equal(new[] { "Delete:brown", "Insert:red", "Insert:plums\r" }, ComparisonApiFacade.GetChanges(comparison).Select(c => c.Type + ":" + c.Text));
        Directory.Delete(root, true);
    }
}

/*
 * Checks two comparison routes. In the first, two HTML pages are written to a temporary folder and
 * compared through the facade, and the result is read back as a Word package to check its
 * paragraphs, change-marked runs and change list. In the second, a plain DocumentComparer's report
 * stream is read as text.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Groupdocs.Comparison;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

public class HtmlComparisonTests
{
    [Fact]
    public void HtmlFilesCompareAsWordDocuments()
    {
        string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        // Every page has the same heading, paragraph frame, list and table, so only the inserted
        // words and list items can differ; the "&amp;" in the markup must come back as "&".
        Func<string, string, string, ComparingDocument> html = (name, text, items) =>
        {
            File.WriteAllText(Path.Combine(root, name), "<!DOCTYPE html><html><head><title>T</title></head><body>\n<h1>Fruit</h1>\n<p>The " + text
                + " fox&amp;co.</p><ul>" + items + "</ul><table><tr><td>one</td><td>two</td></tr></table></body></html>");
            return new ComparingDocument(Path.Combine(root, name));
        };
        Context context = ComparisonContextFactory.Create(root, "html", html("a.html", "quick brown", "<li>apples</li>"),
            html("b.html", "quick red", "<li>apples</li>\n<li>plums</li>"));

        IComparison comparison = ComparisonApiFacade.Compare(context, p => { });

        // The output keeps the .html extension, yet it opens as a WordprocessingDocument. Both the
        // deleted "brown" and the inserted "red" stay inline in one paragraph, each in its own
        // CustomXmlRun.
        Assert.EndsWith(".html", context.OutputFile);
        using (WordprocessingDocument package = WordprocessingDocument.Open(context.OutputFile, false))
        {
            W.Body body = package.MainDocumentPart.Document.Body;
            Assert.Equal(new[] { "Fruit", "The quick brownred fox&co.", "apples", "plums", "one", "two" }, body.Descendants<W.Paragraph>().Select(p => p.InnerText));
            Assert.Equal(new[] { "brown", "red", "plums" }, body.Descendants<W.CustomXmlRun>().Select(m => m.InnerText));
        }
        // The whole inserted list item ends with "\r"; the word-level changes do not.
        Assert.Equal(new[] { "Delete:brown", "Insert:red", "Insert:plums\r" }, ComparisonApiFacade.GetChanges(comparison).Select(c => c.Type + ":" + c.Text));
        Directory.Delete(root, true);
    }

    [Fact]
    public void PlainContextReportStreamCanBeReadFromItsStart()
    {
        byte[] page = System.Text.Encoding.UTF8.GetBytes("<page width=\"595\" height=\"842\"><path d=\"M 1,2\"/></page>");

        MemoryStream report = new DocumentComparer(new MemoryStream(page), new MemoryStream(page)).GetReportStream();

        // Reading starts at Position, so it is set to 0 before the text is read.
        report.Position = 0;
        Assert.Contains("<page width=\"595\" height=\"842\">", new StreamReader(report).ReadToEnd());
    }
}

/*
 * Builds small one-page PDFs with PdfSharp and compares them in two ways: with AsposePdfDiff
 * directly and through the facade. The saved results are read with PdfPig, and both ways must give
 * the same page-1 notes and page-2 summary. The facade route also writes an HTML file of the
 * target's text and lists its changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Common;
using Groupdocs.Comparison.Diffs.AsposeDiff;
using PdfSharp.Pdf;
using Xunit;

public class PdfComparisonTests
{
    /// <summary>
    /// A one-page PDF with one line of text every 20 points down from (72, 700), placed by Tm and Td.
    /// </summary>
    private static byte[] MakePdf(params string[] lines)
    {
        PdfDocument document = new PdfDocument();
        PdfPage page = document.AddPage();
        // A bare Type1 Helvetica font, registered as /F1 in the page's resources, which the
        // content's "/F1 12 Tf" refers to.
        PdfDictionary font = new PdfDictionary(document);
        font.Elements.SetName("/Subtype", "/Type1");
        font.Elements.SetName("/BaseFont", "/Helvetica");
        PdfDictionary fonts = new PdfDictionary(document);
        fonts.Elements["/F1"] = font;
        page.Resources.Elements["/Font"] = fonts;
        // Lines are joined by "0 -20 Td", so line k (counting from 0) sits at y = 700 - 20k; for
        // example, "Delta goes away" at index 3 sits at 640.
        string text = string.Join(" 0 -20 Td ", lines.Select(line => "(" + line + ") Tj"));
        page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes("BT /F1 12 Tf 1 0 0 1 72 700 Tm " + text + " ET"));
        MemoryStream stream = new MemoryStream();
        document.Save(stream, false);
        return stream.ToArray();
    }

    private static void AssertNotesAndSummary(MemoryStream result)
    {
        using (var pdf = UglyToad.PdfPig.PdfDocument.Open(result.ToArray()))
        {
            Assert.Equal(2, pdf.NumberOfPages);
            // Each note is described by its type, its content and the left and bottom of its
            // rectangle, in the order PdfPig returns them.
            Assert.Equal(new[]
            {
                "Highlight " + StringTable.GetString(1286926431) + "Zeta is added @72,620",
                "Highlight Beta has one word @72,660",
                "Highlight Delta goes away @72,640"
            }, pdf.GetPage(1).GetAnnotations().Select(a => a.Type + " " + a.Content + " @" + a.Rectangle.Left + "," + a.Rectangle.Bottom));
            // The page text is read without separators, so the title and both counts run together.
            Assert.Equal("DifferencesChanges in the source document: 2Changes in the target document: 1", pdf.GetPage(2).Text);
        }
    }

    [Fact]
    public void TwoPdfsGiveNotesASummaryAnHtmlResultAndTheInsertedText()
    {
        byte[] source = MakePdf("Alpha stays", "Beta has one word", "Gamma stays", "Delta goes away", "Epsilon stays");
        byte[] target = MakePdf("Alpha stays", "Beta has new word", "Gamma stays", "Epsilon stays", "Zeta is added");

        // The direct route compares two streams and saves the result, with no context or output
        // folder.
        AsposePdfDiff diff = new AsposePdfDiff();
        diff.CompareDocuments(new MemoryStream(source), new MemoryStream(target));
        MemoryStream direct = new MemoryStream();
        diff.Save(direct);
        AssertNotesAndSummary(direct);

        string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        Context context = ComparisonContextFactory.Create(root, "pdf", new ComparingDocument("source.pdf", new MemoryStream(source)), new ComparingDocument("target.pdf", new MemoryStream(target)));
        decimal progress = 0;
        // The callback keeps the last value reported, which must be 100 once Compare returns.
        IComparison comparison = ComparisonApiFacade.Compare(context, value => progress = value);
        Assert.Equal(100M, progress);
        MemoryStream saved = new MemoryStream();
        comparison.Save(saved);
        AssertNotesAndSummary(saved);
        Assert.EndsWith(".html", context.OutputFile);
        string html = File.ReadAllText(context.OutputFile);
        // The HTML holds the target's lines, from "Beta has new word" on, as paragraphs separated
        // by newlines.
        Assert.Contains("<p>Beta has new word</p>\n<p>Gamma stays</p>\n<p>Epsilon stays</p>\n<p>Zeta is added</p>", html);
        Assert.Contains("<p>Changes in the source document: 2</p>", html);
        // GetChanges lists a single change: the insert of "Zeta is added" on page id 1.
        ChangeInfo change = Assert.Single(comparison.GetChanges());
        Assert.Equal(ChangeType.Insert, change.Type);
        Assert.Equal("Zeta is added", change.Text);
        Assert.Equal(1, change.Page.Id);
    }
}

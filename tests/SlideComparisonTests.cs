/*
 * Builds presentations with the Open XML SDK, compares them through the facade and reads the DOCX
 * result back. It checks the marked changes, and that accepting every change leaves only the
 * target's text. Result pairs the text of each CustomXmlRun with the value of one attribute of its
 * properties, chosen by name, as "value:text".
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Common;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using W = DocumentFormat.OpenXml.Wordprocessing;

public class SlideComparisonTests
{
    /// <summary>
    /// A presentation with one text box per slide, each slide's lines as paragraphs.
    /// </summary>
    private static ComparingDocument Pptx(string name, params string[][] slides)
    {
        MemoryStream stream = new MemoryStream();
        using (PresentationDocument package = PresentationDocument.Create(stream, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
        {
            PresentationPart part = package.AddPresentationPart();
            part.Presentation = new P.Presentation(new P.SlideIdList());
            // Slide ids start at 256, the lowest value PresentationML allows, and rise by one per
            // slide.
            uint id = 256;
            foreach (string[] lines in slides)
            {
                SlidePart slide = part.AddNewPart<SlidePart>();
                slide.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree(new P.Shape(new P.TextBody(lines.Select(l => new A.Paragraph(new A.Run(new A.Text(l)))))))));
                part.Presentation.SlideIdList.Append(new P.SlideId { Id = id++, RelationshipId = part.GetIdOfPart(slide) });
            }
        }
        // The bytes are copied only after the package is disposed, so they hold the complete
        // package; the new MemoryStream starts at position 0.
        return new ComparingDocument(name, new MemoryStream(stream.ToArray()));
    }

    /// <summary>
    /// The result's paragraphs, then each change markup as "type:text".
    /// </summary>
    private static string[] Result(IComparison comparison)
    {
        MemoryStream saved = new MemoryStream();
        // Saving again after UpdateChanges gives the updated result, so Result works both before
        // and after an update.
        comparison.Save(saved);
        using (WordprocessingDocument package = WordprocessingDocument.Open(saved, false))
        {
            W.Body body = package.MainDocumentPart.Document.Body;
            return body.Descendants<W.Paragraph>().Select(p => p.InnerText).Concat(body.Descendants<W.CustomXmlRun>()
                .Select(m => m.CustomXmlProperties.Elements<W.CustomXmlAttribute>().Single(a => a.Name == StringTable.asf(1286927056)).Val + ":" + m.InnerText)).ToArray();
        }
    }

    [Fact]
    public void SlideTextChangesComeBackMarkedInADocxAndCanBeUpdated()
    {
        string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        Context context = ComparisonContextFactory.Create(root, "slides",
            Pptx("old.pptx", new[] { "Quarterly report", "Sales grew slowly" }, new[] { "Old plans" }),
            Pptx("new.pptx", new[] { "Quarterly report", "Sales grew fast" }));
        IComparison comparison = ComparisonApiFacade.Compare(context, p => { });
        Assert.EndsWith(".docx", context.OutputFile);
        Assert.True(File.Exists(context.OutputFile));
        // The old deck's second slide has no counterpart, so its whole text "Old plans" is one
        // deletion; in the changed line, the deleted and inserted words sit side by side.
        Assert.Equal(new[] { "Quarterly report", "Sales grew slowlyfast", "Old plans", "Delete:slowly", "Insert:fast", "Delete:Old plans" }, Result(comparison));

        ChangeInfo[] changes = comparison.GetChanges();
        // GetChanges gives the same three changes as the markup, but the deleted slide's text ends
        // with "\r".
        Assert.Equal(new[] { "Delete:slowly", "Insert:fast", "Delete:Old plans\r" }, changes.Select(c => c.Type + ":" + c.Text));
        foreach (ChangeInfo change in changes)
        {
            change.Action = ComparisonAction.Accept;
        }
        // Once all three changes are accepted, only the target's two paragraphs remain and no
        // markup is left.
        ComparisonApiFacade.UpdateChanges(comparison, changes);
        Assert.Equal(new[] { "Quarterly report", "Sales grew fast" }, Result(comparison));
    }
}

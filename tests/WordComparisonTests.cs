/*
 * Exercises a document comparison library end to end: each test writes small Word packages into a
 * per-instance temp folder with the Open XML SDK, compares or merges them, and reads the result
 * back with the same SDK. Run, Item and Table build body content, Docx writes it with a bullet
 * numbering definition, and Compare feeds two such files into a comparison. The tests check the
 * marked-up output file, the change list with boxes and style changes, accepting and rejecting
 * changes, merging revisions by author, and restoring a saved comparison. Saved re-serializes a
 * comparison into memory so its markup can be read without the output file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Common;
using Groupdocs.Comparison.Diffs.AsposeDiff;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

public class WordComparisonTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own GUID-named folder, so runs don't collide; Dispose deletes it
    /// recursively.
    /// </summary>
    private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "words " + Guid.NewGuid())).FullName;

    public void Dispose()
    {
        Directory.Delete(root, true);
    }

    private static W.Run Run(string text, bool bold = false)
    {
        // Preserve keeps leading and trailing spaces such as those in "The quick fox " and " over
        // the very lazy dog.", so adjacent runs join into one sentence.
        W.Run run = new W.Run(new W.Text(text) { Space = SpaceProcessingModeValues.Preserve });
        if (bold)
        {
            // Bold, single underline and red colour are the three style changes that
            // ChangesComeBackWithTextPageAndBox expects; PrependChild puts the run properties
            // before the text, as the run schema requires.
            run.PrependChild(new W.RunProperties(new W.Bold(), new W.Underline { Val = W.UnderlineValues.Single }, new W.Color { Val = "FF0000" }));
        }
        return run;
    }

    private static W.Paragraph Item(string text)
    {
        // Numbering instance 1 at level 0 is the bullet list that Docx defines in every package.
        return new W.Paragraph(new W.ParagraphProperties(new W.NumberingProperties(new W.NumberingLevelReference { Val = 0 }, new W.NumberingId { Val = 1 })), Run(text));
    }

    private static W.Table Table(params string[] cells)
    {
        return new W.Table(new W.TableRow(cells.Select(c => new W.TableCell(new W.Paragraph(Run(c))))));
    }

    private ComparingDocument Docx(string name, params OpenXmlElement[] body)
    {
        string path = Path.Combine(root, name);
        // Disposing the package flushes and closes the file before ComparingDocument opens the
        // path.
        using (WordprocessingDocument package = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
        {
            MainDocumentPart main = package.AddMainDocumentPart();
            main.Document = new W.Document(new W.Body(body));
            // Abstract numbering 0 has one bullet level, and instance 1 points to it, matching the
            // ids Item uses.
            main.AddNewPart<NumberingDefinitionsPart>().Numbering = new W.Numbering(
                new W.AbstractNum(new W.Level(new W.NumberingFormat { Val = W.NumberFormatValues.Bullet }, new W.LevelText { Val = "*" }) { LevelIndex = 0 }) { AbstractNumberId = 0 },
                new W.NumberingInstance(new W.AbstractNumId { Val = 0 }) { NumberID = 1 });
        }
        return new ComparingDocument(path);
    }

    /// <summary>
    /// Compares two documents that differ by a deleted, an inserted and a bold, red, underlined
    /// word, a table cell and a list item.
    /// </summary>
    private IComparison Compare(List<decimal> progress = null)
    {
        // Old to new: "brown" is removed, "very " is added, "jumps" gains formatting, cell "four"
        // becomes "five" and item "pears" becomes "plums".
        Context context = ComparisonContextFactory.Create(root, "words", Docx("old.docx",
                new W.Paragraph(Run("The quick brown fox jumps over the lazy dog.")), Table("one", "four"), Item("apples"), Item("pears")),
            Docx("new.docx",
                new W.Paragraph(Run("The quick fox "), Run("jumps", true), Run(" over the very lazy dog.")), Table("one", "five"), Item("apples"), Item("plums")));
        // When no list is passed, progress values go to a throwaway list.
        return ComparisonApiFacade.Compare(context, p => (progress ?? new List<decimal>()).Add(p));
    }

    private static W.Body Saved(IComparison comparison)
    {
        MemoryStream saved = new MemoryStream();
        comparison.Save(saved);
        using (WordprocessingDocument package = WordprocessingDocument.Open(saved, false))
        {
            // The body is cloned inside the using block so it stays readable after the package is
            // disposed.
            return (W.Body)package.MainDocumentPart.Document.Body.CloneNode(true);
        }
    }

    private static string Property(W.CustomXmlElement markup, int key)
    {
        // Single fails the test if the attribute is missing or repeated.
        return markup.CustomXmlProperties.Elements<W.CustomXmlAttribute>().Single(a => a.Name == StringTable.asf(key)).Val;
    }

    /// <summary>
    /// Each inline change markup as "type:text".
    /// </summary>
    private static string[] Markups(W.Body body)
    {
        // Only inline markup elements are collected, in document order.
        return body.Descendants<W.CustomXmlRun>().Select(m => Property(m, 1286927056) + ":" + m.InnerText).ToArray();
    }

    [Fact]
    public void CompareMarksEachChangeInTheResultFile()
    {
        List<decimal> progress = new List<decimal>();
        IComparison comparison = Compare(progress);

        Assert.Equal(100, progress.Last());
        // Zip pairs each value with the next one, so this asserts progress never decreases.
        Assert.True(progress.Zip(progress.Skip(1), (a, b) => a <= b).All(x => x));
        string file = comparison.Context.OutputFile;
        using (WordprocessingDocument package = WordprocessingDocument.Open(file, false))
        {
            W.Body body = package.MainDocumentPart.Document.Body;
            // The file on disk and a fresh save must carry identical body XML.
            Assert.Equal(Saved(comparison).OuterXml, body.OuterXml);
            Assert.Equal("The quick brown fox jumps over the very lazy dog.", body.Elements<W.Paragraph>().First().InnerText);
            // The restyled span shows as two markups, " fox " and "jumps", and each replaced cell
            // or item lists its insertion before its deletion.
            Assert.Equal(new[] { "Delete: brown", "StyleChange: fox ", "StyleChange:jumps", "Insert:very ", "Insert:five", "Delete:four", "Insert:plums", "Delete:pears" }, Markups(body));
            W.Run jumps = body.Descendants<W.Run>().Single(r => r.InnerText == "jumps");
            Assert.NotNull(jumps.RunProperties.Bold);
            string styleId = jumps.RunProperties.RunStyle.Val;
            // The changed run keeps its bold and gets a run style whose name must be
            // StyleNames.StyleChangedRunName.
            Assert.Equal(StyleNames.StyleChangedRunName, package.MainDocumentPart.StyleDefinitionsPart.Styles.Elements<W.Style>().Single(s => s.StyleId == styleId).StyleName.Val);
        }
    }

    [Fact]
    public void ChangesComeBackWithTextPageAndBox()
    {
        ChangeInfo[] changes = ComparisonApiFacade.GetChanges(Compare());

        // Unlike the inline markups, GetChanges reports the style change as one entry "fox jumps",
        // and the cell and list-item texts end in a carriage return.
        Assert.Equal(new[] { "Delete: brown", "StyleChange: fox jumps", "Insert:very ", "Insert:five\r", "Delete:four\r", "Insert:plums\r", "Delete:pears\r" },
            changes.Select(c => c.Type + ":" + c.Text));
        Assert.Equal(Enumerable.Range(1, 7), changes.Select(c => c.Id));
        Assert.All(changes, c => Assert.Equal(1, c.Page.Id));
        Assert.True(changes[0].Box.X > 72 && changes[0].Box.Width > 0 && changes[0].Box.Height > 0);
        Assert.True(changes[3].Box.Y < changes[0].Box.Y);
        // Names are sorted, so the order in which they are reported doesn't matter.
        Assert.Equal(new[] { "Bold", "Color", "Underline" }, changes[1].StyleChanges.Select(s => s.Name).OrderBy(n => n));
    }

    [Fact]
    public void AcceptedChangesLoseTheirMarkupAndRejectedOnesAreUndone()
    {
        IComparison comparison = Compare();
        ChangeInfo[] changes = comparison.GetChanges();
        foreach (ChangeInfo change in changes)
        {
            // First pass: accept insertions; reject deletions and the style change.
            change.Action = change.Type == ChangeType.Insert ? ComparisonAction.Accept : ComparisonAction.Reject;
        }
        // The facade is used here and the instance method in the second pass, so both paths are
        // covered.
        ComparisonApiFacade.UpdateChanges(comparison, changes);
        W.Body body = Saved(comparison);
        Assert.Empty(Markups(body));
        Assert.Empty(body.Descendants<W.BookmarkStart>());
        // The rejected deletion keeps "brown" and the accepted insertion keeps "very ".
        Assert.Equal("The quick brown fox jumps over the very lazy dog.", body.Elements<W.Paragraph>().First().InnerText);
        W.RunProperties jumps = body.Descendants<W.Run>().Single(r => r.InnerText == "jumps").RunProperties;
        // Rejecting the style change strips all three properties from "jumps".
        Assert.True(jumps.Bold == null && jumps.Color == null && jumps.Underline == null);
        // Body.Elements yields only direct child paragraphs, skipping the table, so both items
        // "plums" and "pears" remain after "apples".
        Assert.Equal(new[] { "apples", "plums", "pears" }, body.Elements<W.Paragraph>().Skip(1).Select(p => p.InnerText));

        // A fresh comparison is needed because the first one has already been updated.
        comparison = Compare();
        changes = comparison.GetChanges();
        foreach (ChangeInfo change in changes)
        {
            change.Action = change.Type == ChangeType.Insert ? ComparisonAction.Reject : ComparisonAction.Accept;
        }
        comparison.UpdateChanges(changes);
        body = Saved(comparison);
        Assert.Equal("The quick fox jumps over the lazy dog.", body.Elements<W.Paragraph>().First().InnerText);
        jumps = body.Descendants<W.Run>().Single(r => r.InnerText == "jumps").RunProperties;
        Assert.True(jumps.Bold != null && jumps.Color.Val == "FF0000" && jumps.Underline.Val == W.UnderlineValues.Single);
        // Descendants includes paragraphs inside table cells; cells and items emptied by the
        // second pass leave empty paragraphs, which are filtered out.
        Assert.Equal(new[] { "one", "apples" }, body.Descendants<W.Paragraph>().Skip(1).Select(p => p.InnerText).Where(t => t != string.Empty));
    }

    [Fact]
    public void MergeMarksTheChangesOfEveryRevisionWithItsAuthor()
    {
        // The author name is also the file name, so each revision needs a distinct author.
        Func<string, string, string, RevisedWordDocument> revision = (first, second, author) => new RevisedWordDocument(new Aspose.Words.Document(
            File.OpenRead(Docx(author + ".docx", new W.Paragraph(Run(first)), new W.Paragraph(Run(second))).DocumentName)), author);
        AsposeWordDiff diff = new AsposeWordDiff();
        // Against the base, Ann inserts "new " and Bob removes " stays".
        diff.MergeDocuments(revision("Alpha beta delta.", "Second line stays.", "Base"),
            new[] { revision("Alpha beta new delta.", "Second line stays.", "Ann"), revision("Alpha beta delta.", "Second line.", "Bob") });
        MemoryStream saved = new MemoryStream();
        diff.Save(saved);

        using (WordprocessingDocument package = WordprocessingDocument.Open(saved, false))
        {
            W.Body body = package.MainDocumentPart.Document.Body;
            // The merged text still contains " stays", so Bob's deletion stays marked rather than
            // applied.
            Assert.Equal(new[] { "Alpha beta new delta.", "Second line stays." }, body.Elements<W.Paragraph>().Select(p => p.InnerText));
            // The expected strings give each markup's type, its text and a second property that
            // pairs the insertion with Ann and the deletion with Bob.
            Assert.Equal(new[] { "Insert:new :Ann", "Delete: stays:Bob" },
                body.Descendants<W.CustomXmlRun>().Select(m => Property(m, 1286927056) + ":" + m.InnerText + ":" + Property(m, 1286927045)));
        }
    }

    [Fact]
    public void RestoredComparisonListsAndUpdatesTheSavedChanges()
    {
        // Only the output file name goes to Restore; the new context reuses old.docx and new.docx,
        // which Compare wrote into root.
        string result = Path.GetFileName(Compare().Context.OutputFile);
        Context context = ComparisonContextFactory.Create(root, "restore", new ComparingDocument(Path.Combine(root, "old.docx")), new ComparingDocument(Path.Combine(root, "new.docx")));

        IComparison restored = ComparisonApiFacade.Restore(context, result);
        ChangeInfo[] changes = restored.GetChanges();
        Assert.Equal(7, changes.Length);
        changes[0].Action = ComparisonAction.Accept;
        // Only the first change, the deletion of "brown", is accepted and passed back.
        restored.UpdateChanges(new[] { changes[0] });
        // The accepted change drops out of the list, leaving six.
        Assert.Equal(6, restored.GetChanges().Length);
        Assert.Equal("The quick fox jumps over the very lazy dog.", Saved(restored).Elements<W.Paragraph>().First().InnerText);
    }
}

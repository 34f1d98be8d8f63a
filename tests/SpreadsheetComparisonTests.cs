/*
 * Builds workbooks in memory, compares them through the facade and inspects the saved result. The
 * result must validate, keep every sheet of both inputs, and mark changed text inside shared
 * strings as runs with strike or underline and a colour. One input uses shared strings and the
 * other inline strings, so both kinds of cell are read.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Validation;
using Groupdocs.Comparison;
using Xunit;

public class SpreadsheetComparisonTests
{
    /// <summary>
    /// With inline set to false, each cell points at its text in the shared string table; with
    /// inline set to true, the cell holds the text itself, although the text is added to the table
    /// as well.
    /// </summary>
    private static ComparingDocument Workbook(string name, bool inline, params string[][] sheets)
    {
        var stream = new MemoryStream();
        using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
        {
            var workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook(new Sheets());
            var strings = workbookPart.AddNewPart<SharedStringTablePart>();
            strings.SharedStringTable = new SharedStringTable();
            uint id = 1;
            foreach (var sheet in sheets)
            {
                // sheet[0] is the name, then pairs of cell reference and text.
                var sheetData = new SheetData();
                for (int i = 1; i < sheet.Length; i += 2)
                {
                    strings.SharedStringTable.AppendChild(new SharedStringItem(new Text(sheet[i + 1])));
                    var cell = inline
                        ? new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(sheet[i + 1])) }
                        : new Cell { DataType = CellValues.SharedString, CellValue = new CellValue(strings.SharedStringTable.ChildElements.Count - 1) };
                    cell.CellReference = sheet[i];
                    // Each cell gets its own Row, numbered by the reference after its first
                    // character ("A3" gives 3), so references need a one-letter column.
                    sheetData.AppendChild(new Row { RowIndex = uint.Parse(sheet[i].Substring(1)) }).AppendChild(cell);
                }

                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(sheetData);
                workbookPart.Workbook.Sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = id++, Name = sheet[0] });
            }
        }

        // Rewound so that the comparison reads the package from its start.
        stream.Position = 0;
        return new ComparingDocument(name, stream);
    }

    [Fact]
    public void TwoWorkbooksGiveOneWithEverySheetAndColouredChanges()
    {
        var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root);
        var context = ComparisonContextFactory.Create(root, "cells",
            Workbook("old.xlsx", false, new[] { "Data", "A1", "one two", "A3", "gone" }, new[] { "Old", "A1", "x" }),
            Workbook("new.xlsx", true, new[] { "Data", "A1", "one three", "A2", "added" }, new[] { "New", "A1", "y" }));
        decimal progress = 0;
        var comparison = ComparisonApiFacade.Compare(context, p => progress = p);

        var saved = new MemoryStream();
        comparison.Save(saved);
        Assert.Equal(File.ReadAllBytes(context.OutputFile), saved.ToArray());
        Assert.Equal(100, progress);
        using (var document = SpreadsheetDocument.Open(context.OutputFile, false))
        {
            Assert.Empty(new OpenXmlValidator().Validate(document));
            var workbookPart = document.WorkbookPart;
            // Sheets from both workbooks are kept: "Data" from both, then "Old", which is only in
            // the source, then "New", which is only in the target.
            Assert.Equal(new[] { "Data", "Old", "New" }, workbookPart.Workbook.Sheets.Elements<Sheet>().Select(s => s.Name.Value));
            var data = (WorksheetPart)workbookPart.GetPartById(workbookPart.Workbook.Sheets.Elements<Sheet>().First().Id);
            var items = workbookPart.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().ToList();
            // Describes a cell's shared string as its runs joined by "|". Each run is written as
            // "-" if struck or "+" if underlined, then its text, "#" and its colour value.
            Func<string, string> runs = reference => string.Join("|", items[int.Parse(data.Worksheet.Descendants<Cell>().Single(c => c.CellReference == reference).CellValue.Text)]
                .Elements<Run>().Select(r => (r.RunProperties.GetFirstChild<Strike>() != null ? "-" : r.RunProperties.GetFirstChild<Underline>() != null ? "+" : "")
                    + r.Text.Text + "#" + r.RunProperties.GetFirstChild<Color>().Rgb));
            // In A1, the common "one" and " " keep the colour 00000000, the removed "two" is
            // struck and the added "three" is underlined, each with its own colour value.
            Assert.Equal("one#00000000| #00000000|-two#fffc0305|+three#ff0302fe", runs("A1"));
            Assert.Equal("-gone#fffc0305", runs("A3"));
            Assert.Equal("+added#ff0302fe", runs("A2"));
            // Cells come out in reference order, although A3 exists only in the source and A2 only
            // in the target.
            Assert.Equal("A1 A2 A3", string.Join(" ", data.Worksheet.Descendants<Cell>().Select(c => c.CellReference.Value)));
        }

        Directory.Delete(root, true);
    }
}

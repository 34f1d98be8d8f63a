/*
 * Builds one workbook that shows the cell-by-cell text differences between two spreadsheets and
 * writes the resulting package into an in-memory buffer. MergeWorkbooks walks the union of sheet
 * names and, for each sheet, the union of cell references. It diffs each pair of cell texts with
 * TextTokenizer and stores the result as a rich-text shared string whose runs are colored,
 * underlined or struck through. Styles and column widths come from the second workbook where it
 * has them. The buffer is filled when the merged document is disposed at the end of
 * MergeWorkbooks, so CopyBufferTo belongs after that call.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Groupdocs.Comparison.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

internal sealed class SpreadsheetMerger
{
	/// <summary>
	/// Receives the merged package; MergeWorkbooks fills it and CopyBufferTo reads it back.
	/// </summary>
	private readonly MemoryStream _ms = new MemoryStream();

	public SpreadsheetMerger()
	{
	}

	/// <summary>
	/// Returns the row of the merged sheet whose RowIndex matches the source row, creating and
	/// appending it with the source row's height when missing. References are processed in
	/// ascending row order, so appending keeps rows sorted. A row index seen again, such as for B3
	/// after A3, reuses the existing row.
	/// </summary>
	private static Row GetRow(Row row, WorksheetPart worksheetPart)
	{
		UInt32Value rowIndex = row.RowIndex;
		SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
		Row targetRow = Enumerable.FirstOrDefault<Row>(worksheetPart.Worksheet.Descendants<Row>(), r => r.RowIndex.Value == rowIndex.Value);
		if (targetRow == null)
		{
			targetRow = new Row();
			targetRow.RowIndex = rowIndex;
			targetRow.Height = row.Height;
			targetRow = sheetData.AppendChild<Row>(targetRow);
		}
		return targetRow;
	}

	public void CopyBufferTo(Stream outputStream)
	{
		if (outputStream == null)
		{
			throw new ArgumentNullException("outputStream");
		}
		if (_ms == null)
		{
			throw new Exception("MemeorySteam have not been initialized yet");
		}
		// Rewinds first because writing the package leaves the position at its end; the whole
		// buffer is copied, and the output stream's own position is not reset.
		_ms.Position = 0L;
		_ms.CopyTo(outputStream);
	}

	public void MergeWorkbooks(SpreadsheetDocument document1, SpreadsheetDocument document2)
	{
		WorkbookPart workbookPart1 = document1.WorkbookPart;
		SharedStringTablePart sharedStrings1 = workbookPart1.SharedStringTablePart;
		List<Sheet> sheets1 = Enumerable.ToList<Sheet>(workbookPart1.Workbook.Sheets.Descendants<Sheet>());
		WorkbookPart workbookPart2 = document2.WorkbookPart;
		SharedStringTablePart sharedStrings2 = workbookPart2.SharedStringTablePart;
		List<Sheet> sheets2 = Enumerable.ToList<Sheet>(workbookPart2.Workbook.Sheets.Descendants<Sheet>());
		// Template for cells with no style of their own: wrapped text aligned to the top, so
		// multi-run diff text can show over several lines. A fresh clone of it is appended for
		// each such cell.
		CellFormat wrapFormat = new CellFormat();
		wrapFormat.ApplyAlignment = true;
		Alignment alignment = new Alignment();
		alignment.WrapText = true;
		alignment.Vertical = new EnumValue<VerticalAlignmentValues>(VerticalAlignmentValues.Top);
		wrapFormat.AppendChild<Alignment>(alignment);
		IEnumerable<string> first = Enumerable.Select<Sheet, string>(sheets1, s => s.Name.Value);
		IEnumerable<string> second = Enumerable.Select<Sheet, string>(sheets2, s => s.Name.Value);
		// Union keeps the first workbook's sheet order, then adds names found only in the second;
		// for example {A, B} and {B, C} give A, B, C.
		List<string> sheetNames = Enumerable.ToList<string>(Enumerable.Union<string>(first, second));
		// Disposing this document in the finally block is what flushes the package into _ms.
		SpreadsheetDocument mergedDocument = SpreadsheetDocument.Create(_ms, SpreadsheetDocumentType.Workbook);
		try
		{
			WorkbookPart mergedWorkbookPart = mergedDocument.AddWorkbookPart();
			mergedWorkbookPart.Workbook = new Workbook();
			mergedWorkbookPart.AddNewPart<SharedStringTablePart>();
			Sheets mergedSheets = mergedWorkbookPart.Workbook.AppendChild<Sheets>(new Sheets());
			mergedWorkbookPart.Workbook.Save();
			UInt32Value sheetId = new UInt32Value(1u);
			CopyWorkbookPartStyle(workbookPart2, mergedWorkbookPart);
			foreach (string sheetName in sheetNames)
			{
				IEnumerable<Sheet> matching1 = Enumerable.Where<Sheet>(sheets1, s => s.Name.Value == sheetName);
				// "rId" marks a sheet name that is missing from this workbook; it turns into a
				// null worksheet part below.
				string partId1 = Enumerable.FirstOrDefault<string>(Enumerable.Select<Sheet, string>(matching1, s => s.Id.Value)) ?? "rId";
				IEnumerable<Sheet> matching2 = Enumerable.Where<Sheet>(sheets2, s => s.Name.Value == sheetName);
				string partId2 = Enumerable.FirstOrDefault<string>(Enumerable.Select<Sheet, string>(matching2, s => s.Id.Value)) ?? "rId";
				WorksheetPart worksheetPart1 = ((partId1 != "rId") ? ((WorksheetPart)workbookPart1.GetPartById(partId1)) : null);
				WorksheetPart worksheetPart2 = ((partId2 != "rId") ? ((WorksheetPart)workbookPart2.GetPartById(partId2)) : null);
				if (worksheetPart1 == null && worksheetPart2 == null)
				{
					throw new InvalidOperationException("Excel document cannot be combined");
				}
				List<Cell> cells1 = ((worksheetPart1 != null) ? Enumerable.ToList<Cell>(worksheetPart1.Worksheet.Descendants<Cell>()) : new List<Cell>());
				List<Cell> cells2 = ((worksheetPart2 != null) ? Enumerable.ToList<Cell>(worksheetPart2.Worksheet.Descendants<Cell>()) : new List<Cell>());
				IEnumerable<string> references1 = Enumerable.Select<Cell, string>(cells1, c => c.CellReference.Value);
				IEnumerable<string> references2 = Enumerable.Select<Cell, string>(cells2, c => c.CellReference.Value);
				// Sorted by row number, then by column (fewer letters first), as rows and cells must be written.
				List<string> references = Enumerable.Distinct<string>(Enumerable.Union<string>(references1, references2)).OrderBy(r => int.Parse(new string(r.Where(char.IsDigit).ToArray()))).ThenBy(r => r.Length).ThenBy(r => r, StringComparer.Ordinal).ToList();
				// Relationship ids are "rId" plus the running sheet id, so the first merged sheet
				// is rId1 and the second is rId2.
				WorksheetPart mergedWorksheetPart = mergedWorkbookPart.AddNewPart<WorksheetPart>("rId" + sheetId.InnerText);
				mergedWorksheetPart.Worksheet = new Worksheet(new OpenXmlElement[1]
				{
					new SheetData()
				});
				// Column definitions follow the second workbook's sheet when it exists, matching
				// the source of the styles.
				CopyWorksheetPartColumns(worksheetPart2 ?? worksheetPart1, mergedWorksheetPart);
				string idOfPart = mergedWorkbookPart.GetIdOfPart(mergedWorksheetPart);
				Sheet sheet = new Sheet();
				sheet.Id = new StringValue(idOfPart);
				sheet.SheetId = sheetId;
				sheet.Name = new StringValue(sheetName);
				mergedSheets.AppendChild<Sheet>(sheet);
				sheetId = sheetId.Value + 1u;
				// With references B10, AA2 and B2, the loop visits B2, AA2 and then B10, so each
				// row is created once and its cells arrive in column order.
				foreach (string cellReference in references)
				{
					Cell cell = Enumerable.FirstOrDefault<Cell>(cells1, c => c.CellReference.Value == cellReference);
					Cell cell2 = Enumerable.FirstOrDefault<Cell>(cells2, c => c.CellReference.Value == cellReference);
					// A missing or empty cell gives null, and TextTokenizer then receives null for
					// that side.
					string text1 = GetCellText(sharedStrings1, cell);
					string text2 = GetCellText(sharedStrings2, cell2);
					if (cell == null && cell2 == null)
					{
						continue;
					}
					// Styles come from the second workbook, so only its cell's style is kept; a cell
					// only in the first workbook counts as having no style.
					UInt32Value styleIndex = ((cell2 == null) ? null : cell2.StyleIndex);
					if (styleIndex == null || !styleIndex.HasValue)
					{
						CellFormats cellFormats = mergedWorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats;
						if (cellFormats == null)
						{
							cellFormats = new CellFormats();
							mergedWorkbookPart.WorkbookStylesPart.Stylesheet.AppendChild<CellFormats>(cellFormats);
						}
						cellFormats.AppendChild<OpenXmlElement>((OpenXmlElement)wrapFormat.Clone());
						mergedWorkbookPart.WorkbookStylesPart.Stylesheet.Save();
						// The appended clone is the last child, so its index is the count minus
						// one; for example, three existing formats make the new one index 3.
						styleIndex = new UInt32Value((uint)(cellFormats.ChildElements.Count - 1));
					}
					Row row = ((cell == null) ? GetRow((Row)cell2.Parent, mergedWorksheetPart) : ((cell2 == null) ? GetRow((Row)cell.Parent, mergedWorksheetPart) : ((text1 != text2) ? GetRow((Row)cell.Parent, mergedWorksheetPart) : GetRow((Row)cell.Parent, mergedWorksheetPart))));
					// Each entry carries a piece of text and a change type; Copy, Insert and
					// Delete each get their own run formatting below.
					IEnumerable<StringChangeEntry> changes = TextTokenizer.CreateDiffEnumerable(text1, text2);
					Cell mergedCell = new Cell();
					mergedCell.CellReference = new StringValue(cellReference);
					mergedCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
					mergedCell.StyleIndex = styleIndex;
					SharedStringTable sharedStringTable = mergedWorkbookPart.SharedStringTablePart.SharedStringTable;
					if (sharedStringTable == null)
					{
						sharedStringTable = new SharedStringTable();
						mergedWorkbookPart.SharedStringTablePart.SharedStringTable = sharedStringTable;
					}
					SharedStringItem sharedStringItem = new SharedStringItem();
					// Rows without a height get 15 so the checks below can tell untouched rows
					// apart. The first insertion or deletion raises it to 30, and later changes
					// see 30 and leave it.
					if (row.Height == null || !row.Height.HasValue)
					{
						row.Height = new DoubleValue(15.0);
					}
					foreach (StringChangeEntry change in changes)
					{
						Run run = new Run();
						switch (change.GetChangeType())
						{
						case ChangeType.Copy:
						{
							RunProperties runProperties = new RunProperties();
							Color color = new Color();
							color.Rgb = new HexBinaryValue("00000000");
							runProperties.AppendChild<Color>(color);
							run.AppendChild<RunProperties>(runProperties);
							break;
						}
						case ChangeType.Insert:
						{
							if ((double)row.Height == 15.0)
							{
								row.Height = new DoubleValue(30.0);
							}
							RunProperties runProperties = new RunProperties();
							runProperties.AppendChild<Underline>(new Underline());
							Color color = new Color();
							color.Rgb = new HexBinaryValue(DiffColors.InsertionColor.Name);
							runProperties.AppendChild<Color>(color);
							run.AppendChild<RunProperties>(runProperties);
							break;
						}
						case ChangeType.Delete:
						{
							if ((double)row.Height == 15.0)
							{
								row.Height = new DoubleValue(30.0);
							}
							RunProperties runProperties = new RunProperties();
							runProperties.AppendChild<Strike>(new Strike());
							Color color = new Color();
							color.Rgb = new HexBinaryValue(DiffColors.DeletedColor.Name);
							runProperties.AppendChild<Color>(color);
							run.AppendChild<RunProperties>(runProperties);
							break;
						}
						}
						Text text = new Text(change.GetItem());
						// Preserve keeps the leading and trailing spaces of diff fragments, which
						// would otherwise be collapsed when the text is read.
						text.Space = new EnumValue<SpaceProcessingModeValues>(SpaceProcessingModeValues.Preserve);
						run.AppendChild<Text>(text);
						sharedStringItem.AppendChild<Run>(run);
					}
					sharedStringTable.AppendChild<SharedStringItem>(sharedStringItem);
					// The cell points at the item just appended, for example "0" for the first
					// merged cell, because every merged cell adds its own item and equal strings
					// are not reused.
					mergedCell.CellValue = new CellValue((sharedStringTable.ChildElements.Count - 1).ToString(CultureInfo.InvariantCulture));
					row.AppendChild<Cell>(mergedCell);
				}
			}
			// Saves the workbook so the sheet list is written before disposal commits the package.
			mergedWorkbookPart.Workbook.Save();
		}
		finally
		{
			if (mergedDocument != null)
			{
				mergedDocument.Dispose();
			}
		}
	}

	/// <summary>
	/// Replaces the target's stylesheet with clones of every top-level element of the source
	/// stylesheet, so style indexes taken from the second workbook's cells keep pointing at the
	/// same formats in the merged workbook.
	/// </summary>
	private static void CopyWorkbookPartStyle(WorkbookPart sourcePart, WorkbookPart targetPart)
	{
		WorkbookStylesPart workbookStylesPart = sourcePart.WorkbookStylesPart;
		WorkbookStylesPart targetStylesPart = targetPart.AddNewPart<WorkbookStylesPart>();
		targetStylesPart.Stylesheet = new Stylesheet();
		// A workbook without a styles part gives an empty stylesheet.
		foreach (OpenXmlElement item in workbookStylesPart != null ? workbookStylesPart.Stylesheet.ChildElements : targetStylesPart.Stylesheet.ChildElements)
		{
			targetStylesPart.Stylesheet.AppendChild<OpenXmlElement>((OpenXmlElement)item.Clone());
		}
		targetStylesPart.Stylesheet.Save();
	}

	/// <summary>
	/// Clones the source sheet's column definitions into a new Columns element placed before
	/// SheetData, since the schema requires columns to come before sheet data; nothing is added
	/// when there are none.
	/// </summary>
	private static void CopyWorksheetPartColumns(WorksheetPart sourcePart, WorksheetPart targetPart)
	{
		List<Column> columns = Enumerable.ToList<Column>(sourcePart.Worksheet.Descendants<Column>());
		if (columns.Count == 0)
		{
			return;
		}
		SheetData sheetData = Enumerable.First<SheetData>(targetPart.Worksheet.Descendants<SheetData>());
		Columns targetColumns = new Columns();
		targetPart.Worksheet.InsertBefore<Columns>(targetColumns, sheetData);
		foreach (Column item in columns)
		{
			targetColumns.AppendChild<OpenXmlElement>((OpenXmlElement)item.Clone());
		}
	}

	/// <summary>
	/// Returns a cell's raw value or, for shared-string cells, the concatenated text of the
	/// referenced item, so rich-text runs flatten to plain text. A non-numeric shared-string value
	/// makes int.Parse throw.
	/// </summary>
	private static string GetCellText(SharedStringTablePart sharedStringTablePart, Cell cell)
	{
		if (cell == null || cell.ChildElements.Count == 0)
		{
			return null;
		}
		string text = cell.CellValue != null ? cell.CellValue.InnerText : cell.InnerText;
		if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
		{
			text = sharedStringTablePart.SharedStringTable.ChildElements[int.Parse(text)].InnerText;
		}
		return text;
	}
}

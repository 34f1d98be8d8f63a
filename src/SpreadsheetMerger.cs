using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Groupdocs.Comparison.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>
/// Builds in an internal buffer one workbook with every sheet name found in either input. Each cell
/// becomes a rich-text shared string that marks the text changes between its two versions.
/// </summary>
internal sealed class SpreadsheetMerger
{
	private readonly MemoryStream _ms = new MemoryStream();

	public SpreadsheetMerger()
	{
	}

	/// <summary>
	/// Returns the row with the same index in the target sheet, or appends a new one that keeps the
	/// source height. Rows are therefore appended in the order they are first met.
	/// </summary>
	private static Row GetRow(Row row, WorksheetPart workSheetPart1)
	{
		UInt32Value rowIndex = row.RowIndex;
		SheetData firstChild = workSheetPart1.Worksheet.GetFirstChild<SheetData>();
		Row val = Enumerable.FirstOrDefault<Row>(workSheetPart1.Worksheet.Descendants<Row>(), r => r.RowIndex.Value == rowIndex.Value);
		if (val == null)
		{
			SheetData val2 = firstChild;
			val = new Row();
			val.RowIndex = rowIndex;
			val.Height = row.Height;
			val = val2.AppendChild<Row>(val);
		}
		return val;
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
		// Rewind first, since writing the package leaves the position at the end.
		_ms.Position = 0L;
		_ms.CopyTo(outputStream);
	}

	public void MergeWorkbooks(SpreadsheetDocument document1, SpreadsheetDocument document2)
	{
		Func<SharedStringTablePart, Cell, string> func = GetSheetData;
		WorkbookPart workbookPart1 = document1.WorkbookPart;
		SharedStringTablePart val = workbookPart1.SharedStringTablePart;
		List<Sheet> list = Enumerable.ToList<Sheet>(workbookPart1.Workbook.Sheets.Descendants<Sheet>());
		WorkbookPart workbookPart2 = document2.WorkbookPart;
		SharedStringTablePart val2 = workbookPart2.SharedStringTablePart;
		List<Sheet> list2 = Enumerable.ToList<Sheet>(workbookPart2.Workbook.Sheets.Descendants<Sheet>());
		CellFormat val3 = new CellFormat();
		val3.ApplyAlignment = true;
		CellFormat val4 = val3;
		Alignment val5 = new Alignment();
		val5.WrapText = true;
		val5.Vertical = new EnumValue<VerticalAlignmentValues>(VerticalAlignmentValues.Top);
		Alignment val6 = val5;
		val4.AppendChild<Alignment>(val6);
		IEnumerable<string> first = Enumerable.Select<Sheet, string>(list, s => s.Name.Value);
		IEnumerable<string> second = Enumerable.Select<Sheet, string>(list2, s => s.Name.Value);
		List<string> list5 = Enumerable.ToList<string>(Enumerable.Union<string>(first, second));
		// The package is written into _ms only when it is disposed in the finally block.
		// CopyBufferTo gives a complete workbook only after this method returns.
		SpreadsheetDocument val7 = SpreadsheetDocument.Create(_ms, SpreadsheetDocumentType.Workbook);
		try
		{
			WorkbookPart val8 = val7.AddWorkbookPart();
			val8.Workbook = new Workbook();
			val8.AddNewPart<SharedStringTablePart>();
			Sheets val9 = val8.Workbook.AppendChild<Sheets>(new Sheets());
			val8.Workbook.Save();
			UInt32Value val10 = new UInt32Value(1u);
			// Styles come only from the second workbook, and cell style indexes are reused as they
			// stand.
			CopyWorkbookPartStyle(workbookPart2, val8);
			foreach (string item in list5)
			{
				string sheetName = item;
				IEnumerable<Sheet> source = Enumerable.Where<Sheet>(list, s => s.Name.Value == sheetName);
				// "rId" marks a sheet name that this workbook lacks.
				string text = Enumerable.FirstOrDefault<string>(Enumerable.Select<Sheet, string>(source, s => s.Id.Value)) ?? "rId";
				IEnumerable<Sheet> source2 = Enumerable.Where<Sheet>(list2, s => s.Name.Value == sheetName);
				string text2 = Enumerable.FirstOrDefault<string>(Enumerable.Select<Sheet, string>(source2, s => s.Id.Value)) ?? "rId";
				WorksheetPart val11 = ((text != "rId") ? ((WorksheetPart)workbookPart1.GetPartById(text)) : null);
				WorksheetPart val12 = ((text2 != "rId") ? ((WorksheetPart)workbookPart2.GetPartById(text2)) : null);
				if (val11 == null && val12 == null)
				{
					throw new InvalidOperationException("Excel document cannot be combined");
				}
				List<Cell> cells1 = ((val11 != null) ? Enumerable.ToList<Cell>(val11.Worksheet.Descendants<Cell>()) : new List<Cell>());
				List<Cell> cells2 = ((val12 != null) ? Enumerable.ToList<Cell>(val12.Worksheet.Descendants<Cell>()) : new List<Cell>());
				IEnumerable<string> first2 = Enumerable.Select<Cell, string>(cells1, c => c.CellReference.Value);
				IEnumerable<string> second2 = Enumerable.Select<Cell, string>(cells2, c => c.CellReference.Value);
				// Sorted by row number, then by column (fewer letters first), as rows and cells must be written.
				List<string> references = Enumerable.Distinct<string>(Enumerable.Union<string>(first2, second2)).OrderBy(r => int.Parse(new string(r.Where(char.IsDigit).ToArray()))).ThenBy(r => r.Length).ThenBy(r => r, StringComparer.Ordinal).ToList();
				// Part ids and SheetId share one counter that starts at 1, e.g. the third sheet
				// gets "rId3" and SheetId 3.
				WorksheetPart val13 = val8.AddNewPart<WorksheetPart>("rId" + val10.InnerText);
				val13.Worksheet = new Worksheet(new OpenXmlElement[1]
				{
					new SheetData()
				});
				// Column widths follow the second workbook when it has this sheet.
				CopyWorksheetPartColumns(val12 ?? val11, val13);
				string idOfPart = val8.GetIdOfPart(val13);
				Sheets val14 = val9;
				Sheet val15 = new Sheet();
				val15.Id = new StringValue(idOfPart);
				val15.SheetId = val10;
				val15.Name = new StringValue(sheetName);
				val14.AppendChild<Sheet>(val15);
				val10 = val10.Value + 1u;
				foreach (string name in references)
				{
					string cellReference = name;
					Cell cell = Enumerable.FirstOrDefault<Cell>(cells1, c => c.CellReference.Value == cellReference);
					Cell cell2 = Enumerable.FirstOrDefault<Cell>(cells2, c => c.CellReference.Value == cellReference);
					string text3 = func.Invoke(val, cell);
					string text4 = func.Invoke(val2, cell2);
					if (cell == null && cell2 == null)
					{
						continue;
					}
					// Styles come from the second workbook, so only its cell's style is kept; a cell
					// only in the first workbook counts as having no style.
					UInt32Value val16 = ((cell2 == null) ? null : cell2.StyleIndex);
					// A cell with no style gets a wrap-text, top-aligned format appended to the
					// stylesheet.
					if (val16 == null || !val16.HasValue)
					{
						CellFormats val17 = val8.WorkbookStylesPart.Stylesheet.CellFormats;
						if (val17 == null)
						{
							val17 = new CellFormats();
							val8.WorkbookStylesPart.Stylesheet.AppendChild<CellFormats>(val17);
						}
						val17.AppendChild<OpenXmlElement>((OpenXmlElement)val4.Clone());
						val8.WorkbookStylesPart.Stylesheet.Save();
						val16 = new UInt32Value((uint)(val17.ChildElements.Count - 1));
					}
					// The row comes from whichever cell exists, or from the first workbook's row
					// when both exist.
					Row val18 = ((cell == null) ? GetRow((Row)cell2.Parent, val13) : ((cell2 == null) ? GetRow((Row)cell.Parent, val13) : ((text3 != text4) ? GetRow((Row)cell.Parent, val13) : GetRow((Row)cell.Parent, val13))));
					IEnumerable<StringChangeEntry> enumerable = TextTokenizer.CreateDiffEnumerable(text3, text4);
					Cell val19 = new Cell();
					val19.CellReference = new StringValue(cellReference);
					val19.DataType = new EnumValue<CellValues>(CellValues.SharedString);
					val19.StyleIndex = val16;
					Cell val20 = val19;
					SharedStringTable val21 = val8.SharedStringTablePart.SharedStringTable;
					if (val21 == null)
					{
						val21 = new SharedStringTable();
						val8.SharedStringTablePart.SharedStringTable = val21;
					}
					SharedStringItem val22 = new SharedStringItem();
					// Height 15 is the default. Below, any insert or delete raises it to 30 once,
					// so wrapped change text shows a second line.
					if (val18.Height == null || !val18.Height.HasValue)
					{
						val18.Height = new DoubleValue(15.0);
					}
					foreach (StringChangeEntry item2 in enumerable)
					{
						StringChangeEntry change = item2;
						Run val23 = new Run();
						switch (change.GetChangeType())
						{
						case ChangeType.Copy:
						{
							RunProperties val26 = new RunProperties();
							Color val27 = new Color();
							// Unchanged text is written in black.
							val27.Rgb = new HexBinaryValue("00000000");
							val26.AppendChild<Color>(val27);
							val23.AppendChild<RunProperties>(val26);
							break;
						}
						case ChangeType.Insert:
						{
							if ((double)val18.Height == 15.0)
							{
								val18.Height = new DoubleValue(30.0);
							}
							RunProperties val24 = new RunProperties();
							val24.AppendChild<Underline>(new Underline());
							RunProperties val25 = val24;
							Color val33 = new Color();
							val33.Rgb = new HexBinaryValue(DiffColors.InsertionColor.Name);
							val25.AppendChild<Color>(val33);
							val23.AppendChild<RunProperties>(val24);
							break;
						}
						case ChangeType.Delete:
						{
							if ((double)val18.Height == 15.0)
							{
								val18.Height = new DoubleValue(30.0);
							}
							RunProperties val28 = new RunProperties();
							val28.AppendChild<Strike>(new Strike());
							RunProperties val29 = val28;
							Color val30 = new Color();
							val30.Rgb = new HexBinaryValue(DiffColors.DeletedColor.Name);
							val29.AppendChild<Color>(val30);
							val23.AppendChild<RunProperties>(val28);
							break;
						}
						}
						Run val31 = val23;
						Text val32 = new Text(change.GetItem());
						// Preserve keeps leading and trailing spaces of each token, which the
						// tokens would otherwise lose.
						val32.Space = new EnumValue<SpaceProcessingModeValues>(SpaceProcessingModeValues.Preserve);
						val31.AppendChild<Text>(val32);
						val22.AppendChild<Run>(val23);
					}
					// Every merged cell adds its own shared string item, never reusing an existing
					// one.
					val21.AppendChild<SharedStringItem>(val22);
					// The new item is the last child, so after three items the cell stores "2".
					val20.CellValue = new CellValue((val21.ChildElements.Count - 1).ToString(CultureInfo.InvariantCulture));
					val18.AppendChild<Cell>(val20);
				}
			}
			val8.Workbook.Save();
		}
		finally
		{
			if (val7 != null)
			{
				val7.Dispose();
			}
		}
	}

	private static void CopyWorkbookPartStyle(WorkbookPart workBookPart1, WorkbookPart workBookPart2)
	{
		WorkbookStylesPart workbookStylesPart = workBookPart1.WorkbookStylesPart;
		WorkbookStylesPart val = workBookPart2.AddNewPart<WorkbookStylesPart>();
		val.Stylesheet = new Stylesheet();
		// A workbook without a styles part gives an empty stylesheet.
		foreach (OpenXmlElement item in workbookStylesPart != null ? workbookStylesPart.Stylesheet.ChildElements : val.Stylesheet.ChildElements)
		{
			val.Stylesheet.AppendChild<OpenXmlElement>((OpenXmlElement)item.Clone());
		}
		val.Stylesheet.Save();
	}

	private static void CopyWorksheetPartColumns(WorksheetPart worksheetPart1, WorksheetPart worksheetPart2)
	{
		List<Column> list = Enumerable.ToList<Column>(worksheetPart1.Worksheet.Descendants<Column>());
		if (list.Count == 0)
		{
			return;
		}
		SheetData val = Enumerable.First<SheetData>(worksheetPart2.Worksheet.Descendants<SheetData>());
		Columns val2 = new Columns();
		worksheetPart2.Worksheet.InsertBefore<Columns>(val2, val);
		foreach (Column item in list)
		{
			val2.AppendChild<OpenXmlElement>((OpenXmlElement)item.Clone());
		}
	}

	private static string GetSheetData(SharedStringTablePart sharedStringTablePart1, Cell cell)
	{
		// A cell without children yields null, so its side of the diff is empty.
		if (cell == null || cell.ChildElements.Count == 0)
		{
			return null;
		}
		// Non-shared values come back as the raw stored text, not as displayed.
		string text = cell.CellValue != null ? cell.CellValue.InnerText : cell.InnerText;
		if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
		{
			// InnerText joins the text of all runs, so rich-text formatting in the source is
			// dropped.
			text = sharedStringTablePart1.SharedStringTable.ChildElements[int.Parse(text)].InnerText;
		}
		return text;
	}
}

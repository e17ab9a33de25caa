using System;
using System.Globalization;
using System.Threading;
using Aspose.Cells;
using Xunit;

namespace Cells.Tests
{
	public class CoreModelTests
	{
		private static Workbook MakeWorkbook(MemorySetting memorySetting)
		{
			Workbook workbook = new Workbook();
			workbook.Settings.MemorySetting = memorySetting;
			workbook.Worksheets.Add("Data");
			return workbook;
		}

		[Theory]
		[InlineData(MemorySetting.Normal)]
		[InlineData(MemorySetting.MemoryPreference)]
		public void PutValuesReadBackWithTypeAndValue(MemorySetting memorySetting)
		{
			Workbook workbook = MakeWorkbook(memorySetting);
			Aspose.Cells.Cells cells = workbook.Worksheets["Data"].Cells;
			cells["A1"].PutValue(123);
			cells["C1"].PutValue("abc");
			cells[1, 1].PutValue(true);
			cells["A3"].PutValue(1.25);
			cells["D4"].PutValue(1e300);
			Cell errorCell = cells["E5"];
			errorCell.cellValue.TrySetValue(ErrorType.Div, false);
			errorCell.SetRawValue(errorCell.cellValue.Type, errorCell.cellValue.Value, false);

			Assert.Equal(CellValueType.IsNumeric, cells["A1"].Type);
			Assert.Equal(123, Convert.ToInt32(cells["A1"].Value));
			Assert.Equal(CellValueType.IsString, cells[0, 2].Type);
			Assert.Equal("abc", cells[0, 2].Value);
			Assert.Equal(CellValueType.IsBool, cells["B2"].Type);
			Assert.Equal(true, cells["B2"].Value);
			Assert.Equal(1.25, cells["A3"].Value);
			Assert.Equal(1e300, cells["D4"].Value);
			Assert.Equal(CellValueType.IsError, cells["E5"].Type);
			Assert.Equal("#DIV/0!", cells["E5"].Value);
			Assert.Equal(CellValueType.IsNull, cells["F6"].Type);
			Assert.Equal(4, cells.MaxDataRow);
			Assert.Equal(4, cells.MaxDataColumn);
			// Reading F6 made a blank cell: it counts for MaxRow but holds no data.
			Assert.Equal(5, cells.MaxRow);
			Assert.Null(cells.CheckCell(6, 6));
			Assert.Equal("B2", cells[1, 1].Name);
		}

		[Fact]
		public void SameTextKeepsOneSharedStringEntry()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			for (int i = 0; i < 1000; i++)
			{
				cells[i, 0].PutValue("same text");
			}
			App.Formatting.Tokens.SharedStringTable table = workbook.Worksheets.sharedStrings;
			Assert.Equal(1, table.Count());
			Assert.Equal(1000, table.GetByIndex(0).Offset);
			cells["A1"].PutValue(5.0);
			cells["A2"].PutValue("other");
			Assert.Equal(2, table.Count());
			Assert.Equal(998, table.GetByIndex(0).Offset);
			Assert.Equal("same text", cells["A3"].Value);
			for (int i = 2; i < 1000; i++)
			{
				cells[i, 0].PutValue((string)null);
			}
			Assert.Equal(1, table.Count());
			Assert.Equal("other", cells["A2"].StringValue);
		}

		[Fact]
		public void RichTextRunsOfACell()
		{
			Workbook workbook = new Workbook();
			Cell cell = workbook.Worksheets[0].Cells["B2"];
			cell.PutValue("Hello World");
			Assert.Null(cell.GetCharacters());
			cell.Characters(6, 5).Font.IsBold = true;
			cell.Characters(0, 1).Font.IsItalic = true;
			FontSetting[] runs = cell.GetCharacters();
			Assert.Equal(3, runs.Length);
			Assert.Equal(0, runs[0].StartIndex);
			Assert.Equal(1, runs[0].Length);
			Assert.True(runs[0].Font.IsItalic);
			Assert.Equal(1, runs[1].StartIndex);
			Assert.Equal(5, runs[1].Length);
			Assert.False(runs[1].Font.IsBold);
			Assert.Equal(6, runs[2].StartIndex);
			Assert.Equal(5, runs[2].Length);
			Assert.True(runs[2].Font.IsBold);
			Assert.Equal("Hello World", cell.Value);
			Assert.Throws<CellsException>(() => cell.Characters(8, 5));
		}

		[Fact]
		public void InsertRowsMovesCellsDown()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(123);
			cells["B5"].PutValue("x");
			Cell b5 = cells["B5"];
			cells.InsertRows(0, 2);
			Assert.Equal(123, Convert.ToInt32(cells["A3"].Value));
			Assert.Equal(CellValueType.IsNull, cells["A1"].Type);
			Assert.Equal("B7", b5.Name);
			Assert.Equal(6, cells.MaxDataRow);
			cells.InsertRows(6, 1);
			Assert.Equal("x", cells["B8"].Value);
			Assert.Equal(123, Convert.ToInt32(cells["A3"].Value));
		}

		[Theory]
		[InlineData(MemorySetting.Normal)]
		[InlineData(MemorySetting.MemoryPreference)]
		public void InsertingThirtyTwoRowsMovesEveryLaterRow(MemorySetting memorySetting)
		{
			Aspose.Cells.Cells cells = MakeWorkbook(memorySetting).Worksheets["Data"].Cells;
			for (int i = 1; i <= 33; i++)
			{
				cells["A" + i].PutValue(i);
			}
			cells.InsertRows(1, 32);
			Assert.Equal(1, cells["A1"].IntValue);
			Assert.Equal(CellValueType.IsNull, cells["A2"].Type);
			Assert.Equal(CellValueType.IsNull, cells["A33"].Type);
			Assert.Equal(2, cells["A34"].IntValue);
			Assert.Equal(32, cells["A64"].IntValue);
			Assert.Equal(33, cells["A65"].IntValue);
		}

		[Fact]
		public void RowHeightsAndColumnWidthsInPixels()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			Assert.Equal(15.0, cells.GetRowHeight(3));
			Assert.Equal(20, cells.GetRowHeightPixel(3));
			cells.SetRowHeight(3, 30);
			Assert.Equal(40, cells.GetRowHeightPixel(3));
			cells.Rows[3].IsHidden = true;
			Assert.Equal(0.0, cells.GetRowHeight(3));
			Assert.Throws<CellsException>(() => cells.SetRowHeight(1, 410));
			Assert.Equal(8.43, cells.GetColumnWidth(2));
			Assert.Equal(64, cells.GetColumnWidthPixel(2));
			cells.SetColumnWidth(2, 20);
			Assert.Equal(20.0, cells.GetColumnWidth(2));
			Assert.Equal(145, cells.GetColumnWidthPixel(2));
			cells.SetColumnWidth(3, 0.5);
			Assert.Equal(6, cells.GetColumnWidthPixel(3));
			cells.Columns[4].IsHidden = true;
			Assert.Equal(0, cells.GetColumnWidthPixel(4));
		}

		[Theory]
		[InlineData(42.0)]
		[InlineData(-7.0)]
		[InlineData(1.25)]
		[InlineData(0.1)]
		[InlineData(1e300)]
		public void NumbersPackIntoCompactIntsWhereTheyFit(double number)
		{
			App.Layout.CellValue value = new App.Layout.CellValue();
			App.Formatting.Tokens.CompactNumber.EncodeDouble(number, value);
			if (value.Type == App.Layout.CellValueType2.Integer)
			{
				Assert.Equal(number, App.Formatting.Tokens.CompactNumber.ToDouble((int)value.Value));
			}
			else
			{
				Assert.Equal(App.Layout.CellValueType2.Number, value.Type);
				Assert.Equal(number, (double)value.Value);
			}
			Assert.Equal(number != 1e300, value.Type == App.Layout.CellValueType2.Integer);
		}

		[Fact]
		public void DatesRoundTripThroughSerialNumbers()
		{
			Assert.Equal(1.0, CellsHelper.GetDoubleFromDateTime(new DateTime(1900, 1, 1), false));
			Assert.Equal(61.0, CellsHelper.GetDoubleFromDateTime(new DateTime(1900, 3, 1), false));
			Assert.Equal(new DateTime(1900, 3, 1), CellsHelper.GetDateTimeFromDouble(61.0, false));
			Assert.Equal(45292.0 - 1462.0, CellsHelper.GetDoubleFromDateTime(new DateTime(2024, 1, 1), true));
			Workbook workbook = new Workbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			cell.PutValue(new DateTime(2024, 1, 1, 12, 0, 0));
			Assert.Equal(CellValueType.IsDateTime, cell.Type);
			Assert.Equal(new DateTime(2024, 1, 1, 12, 0, 0), cell.Value);
		}

		[Theory]
		[InlineData(MemorySetting.Normal)]
		[InlineData(MemorySetting.MemoryPreference)]
		public void StyleStaysInTheStoreWhenTheCellObjectIsDropped(MemorySetting memorySetting)
		{
			Aspose.Cells.Cells cells = MakeWorkbook(memorySetting).Worksheets["Data"].Cells;
			Cell cell = cells["B2"];
			Cell plain = cells["C2"];
			Style style = cell.GetStyle();
			style.Font.IsBold = true;
			cell.SetStyle(style);
			int index = cell.GetStyleIndex();
			for (int i = 0; i < 100; i++)
			{
				cells[3 + i % 20, i].PutValue(i);
			}
			Cell again = cells["B2"];
			Assert.NotSame(cell, again);
			Assert.True(again.GetStyle().Font.IsBold);
			Assert.False(cells["C2"].GetStyle().Font.IsBold);
			// The entry of the style table is the cell's own: setting its style again reuses it.
			style.Font.IsItalic = true;
			again.SetStyle(style);
			Assert.Equal(index, cells["B2"].GetStyleIndex());
			Assert.True(cells["B2"].GetStyle().Font.IsItalic);
			// A value put through a dropped Cell object keeps the style stored since.
			cells["C2"].SetStyle(style);
			plain.PutValue(3);
			Assert.True(cells["C2"].GetStyle().Font.IsBold);
		}

		[Theory]
		[InlineData(MemorySetting.Normal)]
		[InlineData(MemorySetting.MemoryPreference)]
		public void DateIsANumberShownThroughADateFormat(MemorySetting memorySetting)
		{
			Workbook workbook = MakeWorkbook(memorySetting);
			Aspose.Cells.Cells cells = workbook.Worksheets["Data"].Cells;
			cells["A1"].PutValue(new DateTime(2024, 1, 1));
			cells["A2"].PutValue(new DateTime(2024, 1, 1, 6, 0, 0));
			Style style = cells["A3"].GetStyle();
			style.Custom = "yyyy-mm-dd";
			cells["A3"].SetStyle(style);
			cells["A3"].PutValue(45292);
			for (int i = 0; i < 100; i++)
			{
				cells[3 + i % 20, i].PutValue(i);
			}
			Assert.Equal(CellValueType.IsDateTime, cells["A1"].Type);
			Assert.Equal(new DateTime(2024, 1, 1), cells["A1"].Value);
			Assert.Equal(14, cells["A1"].GetStyle().Number);
			Assert.Equal(22, cells["A2"].GetStyle().Number);
			Assert.Equal(new DateTime(2024, 1, 1), cells["A3"].Value);
			cells["A3"].PutValue(new DateTime(2024, 1, 2, 12, 0, 0));
			Assert.Equal("yyyy-mm-dd", cells["A3"].GetStyle().Custom);
			Assert.Equal(CellValueType.IsNumeric, cells["A4"].Type);
			// A formula's result shows through the format as well, and is saved as its serial.
			cells["A3"].Formula = "=A1+1";
			workbook.CalculateFormula();
			Assert.Equal(new DateTime(2024, 1, 2), cells["A3"].Value);
			workbook.Save(new System.IO.MemoryStream(), SaveFormat.Xlsx);
		}

		[Fact]
		public void StyleColoursResolveThroughPaletteAndTheme()
		{
			Workbook workbook = new Workbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			Style style = cell.GetStyle();
			Assert.True(style.ForegroundColor.IsEmpty);
			style.ForegroundColor = System.Drawing.Color.FromArgb(255, 0, 0);
			style.Font.Color = System.Drawing.Color.FromArgb(0, 0, 128);
			cell.SetStyle(style);
			Style stored = cell.GetStyle();
			Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), stored.ForegroundColor.ToArgb());
			Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 128).ToArgb(), stored.Font.Color.ToArgb());
			bool found;
			Assert.Equal(10, stored.ForeInternalColor.GetPaletteIndex(workbook.Worksheets, 64, out found));
			Assert.True(found);

			// Accent 1 of the theme lightened by 40% is the familiar 95B3D7.
			InternalColor accent = new InternalColor(false);
			accent.SetColor(ColorType.Theme, 4);
			Assert.Equal(0x4F81BD, accent.GetRgbValue(workbook));
			accent.Tint = 0.4;
			int rgb = accent.GetRgbValue(workbook);
			Assert.InRange((rgb >> 16) & 255, 148, 150);
			Assert.InRange((rgb >> 8) & 255, 178, 180);
			Assert.InRange(rgb & 255, 214, 216);
			accent.SetColor(ColorType.IndexedColor, 16);
			accent.ClearTints();
			Assert.Equal(0x800000, accent.GetRgbValue(workbook));
		}

		[Fact]
		public void CellNamesAndIndexes()
		{
			Assert.Equal("AA10", CellsHelper.CellIndexToName(9, 26));
			Assert.Equal("XFD", CellsHelper.ColumnIndexToName(16383));
			int row, column;
			CellsHelper.CellNameToIndex("$AB$12", out row, out column);
			Assert.Equal(11, row);
			Assert.Equal(27, column);
			Assert.Throws<CellsException>(() => CellsHelper.CellNameToIndex("A0", out row, out column));
			Assert.Throws<CellsException>(() => CellsHelper.CellNameToIndex("XFE1", out row, out column));
		}

		[Fact]
		public void CellAreaFromNames()
		{
			CellArea area = CellArea.CreateCellArea("A1", "$C$5");
			Assert.Equal(0, area.StartRow);
			Assert.Equal(4, area.EndRow);
			Assert.Equal(0, area.StartColumn);
			Assert.Equal(2, area.EndColumn);
			Assert.Equal(typeof(CellArea).FullName + "(A1:C5)[0,0,4,2]", area.ToString());
			Assert.Throws<CellsException>(() => CellArea.CreateCellArea("A1", "C"));
		}

		[Fact]
		public void WorksheetsByNameAndIndex()
		{
			Workbook workbook = new Workbook();
			int index = workbook.Worksheets.Add("Second");
			Assert.Equal(1, index);
			Assert.Same(workbook.Worksheets[1], workbook.Worksheets["second"]);
			Assert.Equal("Sheet1", workbook.Worksheets[0].Name);
			Assert.Equal(1, workbook.Worksheets["Second"].Index);
			Assert.Null(workbook.Worksheets["Missing"]);
			Assert.Throws<CellsException>(() => workbook.Worksheets.Add("SECOND"));
		}

		[Fact]
		public void MergedAreasMoveWithInsertedRowsAndMayNotOverlap()
		{
			Aspose.Cells.Cells cells = new Workbook().Worksheets[0].Cells;
			cells.Merge(0, 1, 2, 2);
			cells.Merge(5, 0, 1, 3);
			cells.Merge(9, 9, 1, 1);
			Assert.Equal(2, cells.GetMergedAreas().Count);
			Assert.Equal(CellArea.CreateCellArea("B1", "C2"), cells.GetMergedAreas()[0]);
			Assert.Throws<CellsException>(() => cells.Merge(1, 2, 3, 1));
			Assert.Throws<CellsException>(() => cells.Merge(0, 0, 0, 2));
			Assert.Throws<CellsException>(() => cells.Merge(1048575, 0, 2, 2));
			// Row 2 goes in within B1:C2, which stretches to B1:C3; A6:C6 moves to A7:C7.
			cells.InsertRows(1, 1);
			Assert.Equal(CellArea.CreateCellArea("B1", "C3"), cells.GetMergedAreas()[0]);
			Assert.Equal(CellArea.CreateCellArea("A7", "C7"), cells.GetMergedAreas()[1]);
			// Pushed past the last row, A7:C7 goes; B1:C3 is cut at the last row.
			cells.InsertRows(2, 1048570);
			Assert.Equal(1, cells.GetMergedAreas().Count);
			Assert.Equal(CellArea.CreateCellArea("B1", "C1048576"), cells.GetMergedAreas()[0]);
		}
	}
}

using System;
using App.Formatting.Tokens;
using Aspose.Cells;
using Xunit;

namespace Cells.Tests
{
	public class DefinedNameTests
	{
		private static Workbook MakeWorkbook()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add("Sheet2");
			return workbook;
		}

		private static Name NameOfToken(Workbook workbook, Cell cell)
		{
			byte[] tokens = cell.GetFormulaTokens();
			Assert.Equal(67, tokens[0]);
			return workbook.Worksheets.Names[BitConverter.ToUInt16(tokens, 1) - 1];
		}

		[Fact]
		public void NameInFormulaReadsBackAndReachesItsCell()
		{
			Workbook workbook = MakeWorkbook();
			int index = workbook.Worksheets.Names.Add("Rate");
			workbook.Worksheets.Names[index].RefersTo = "=Sheet1!$A$1";
			Cell cell = workbook.Worksheets[0].Cells["B1"];
			cell.Formula = "=Rate*2";
			Assert.Equal("=Rate*2", cell.Formula);
			Assert.Same(workbook.Worksheets.Names[index], NameOfToken(workbook, cell));
			Assert.Equal("=Sheet1!$A$1", workbook.Worksheets.Names["rate"].RefersTo);
			Range range = workbook.Worksheets.GetRangeByName("Rate");
			Assert.Equal("Sheet1", range.Worksheet.Name);
			Assert.Equal(new int[] { 0, 0, 1, 1 }, new int[] { range.FirstRow, range.FirstColumn, range.RowCount, range.ColumnCount });
		}

		[Fact]
		public void CalculateFormulaGivesTheValueANameRefersTo()
		{
			Workbook workbook = MakeWorkbook();
			NameCollection names = workbook.Worksheets.Names;
			names[names.Add("Rate")].RefersTo = "=Sheet1!$A$1";
			names[names.Add("Span")].RefersTo = "=Sheet1!$A$1:$A$2";
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(4);
			cells["A2"].PutValue(5);
			cells["B1"].Formula = "=Rate*2";
			cells["B2"].Formula = "=SUM(Span)";
			cells["B3"].Formula = "=Rate";
			// A name met again inside its own formula gives #NAME?, as an unknown name does.
			names[names.Add("Loop")].RefersTo = "=Loop+1";
			cells["B4"].Formula = "=Loop";
			workbook.CalculateFormula();
			Assert.Equal(new object[] { 8.0, 9.0, 4.0, "#NAME?" }, new object[] { cells["B1"].Value, cells["B2"].Value, cells["B3"].Value, cells["B4"].Value });
		}

		[Fact]
		public void SheetLocalNameShadowsWorkbookName()
		{
			Workbook workbook = MakeWorkbook();
			NameCollection names = workbook.Worksheets.Names;
			names[names.Add("Rate")].RefersTo = "=Sheet1!$A$1";
			int local = names.Add("Sheet2!Rate");
			names[local].RefersTo = "=Sheet2!$B$2:$C$4";
			Cell onSheet1 = workbook.Worksheets[0].Cells["D1"];
			Cell onSheet2 = workbook.Worksheets[1].Cells["D1"];
			onSheet1.Formula = "=Rate*2";
			onSheet2.Formula = "=Rate*2";
			Assert.Equal("=Rate*2", onSheet2.Formula);
			Assert.Equal("=Sheet1!$A$1", NameOfToken(workbook, onSheet1).RefersTo);
			Assert.Same(names[local], NameOfToken(workbook, onSheet2));
			Assert.Equal("Sheet1", workbook.Worksheets.GetRangeByName("Rate").Worksheet.Name);
			Range range = workbook.Worksheets.GetRangeByName("'Sheet2'!Rate");
			Assert.Equal(new int[] { 1, 1, 3, 2 }, new int[] { range.FirstRow, range.FirstColumn, range.RowCount, range.ColumnCount });
			Assert.Equal(new int[] { 0, local }, names.FindNameIndexes(1, "RATE", false, false));
			Assert.Equal(new int[] { 0, -1 }, names.FindNameIndexes(0, "RATE", false, false));
		}

		[Fact]
		public void NameMetInFormulaBeforeItIsDefinedKeepsItsIndex()
		{
			Workbook workbook = MakeWorkbook();
			Cell cell = workbook.Worksheets[0].Cells["A2"];
			cell.Formula = "=Later+1";
			Name pending = NameOfToken(workbook, cell);
			Assert.Null(pending.RefersTo);
			Assert.Null(workbook.Worksheets.GetRangeByName("Later"));
			int index = workbook.Worksheets.Names.Add("LATER");
			Assert.Same(pending, workbook.Worksheets.Names[index]);
			pending.RefersTo = "=Sheet2!A1:A3";
			Assert.Equal(3, workbook.Worksheets.GetRangeByName("Later").RowCount);
			Assert.Equal("=Later+1", cell.Formula);
		}

		[Fact]
		public void MissingNamesAndSheetsGiveNothing()
		{
			Workbook workbook = MakeWorkbook();
			workbook.Worksheets.Names.Add("Rate");
			Assert.Null(workbook.Worksheets.Names["Nope"]);
			Assert.Null(workbook.Worksheets.Names["Sheet2!Rate"]);
			Assert.Null(workbook.Worksheets.GetRangeByName("NoSheet!Rate"));
			Assert.Null(workbook.Worksheets.GetRangeByName("Rate"));
			Assert.Throws<CellsException>(() => workbook.Worksheets.Names.Add("NoSheet!Rate"));
		}

		[Fact]
		public void OnlyOneReferenceWithASheetIsABlockOfCells()
		{
			Workbook workbook = MakeWorkbook();
			Name constant = workbook.Worksheets.Names[workbook.Worksheets.Names.Add("Tax")];
			constant.RefersTo = "=0.05";
			Assert.Equal("=0.05", constant.RefersTo);
			Assert.False(constant.RefersToCells());
			Assert.Null(workbook.Worksheets.GetRangeByName("Tax"));
			Assert.NotNull(workbook.Worksheets.Formula.GetNameTree(constant, null));
			Name sum = workbook.Worksheets.Names[workbook.Worksheets.Names.Add("Both")];
			sum.RefersTo = "=Sheet1!$A$1+Sheet2!$A$1";
			Assert.Null(sum.GetCellArea(0, 0, false));
			constant.RefersTo = null;
			Assert.Null(workbook.Worksheets.Formula.GetNameTree(constant, null));
		}

		[Fact]
		public void RelativePartsOfANameFollowTheCell()
		{
			Workbook workbook = MakeWorkbook();
			Name name = workbook.Worksheets.Names[workbook.Worksheets.Names.Add("Near")];
			name.RefersTo = "=Sheet2!$B1:C$2";
			int[] area = name.GetCellArea(4, 3, false);
			Assert.Equal(workbook.Worksheets.Formula.GetExternSheetIndex(1, 1), area[0]);
			Assert.Equal(new int[] { 4, 1, 1, 5 }, new int[] { area[1], area[2], area[3], area[4] });
			Assert.Equal(new int[] { 0, 1, 2, 2 }, new int[] { name.GetRange().FirstRow, name.GetRange().FirstColumn, name.GetRange().RowCount, name.GetRange().ColumnCount });
		}

		[Fact]
		public void ErrorTextsAndCodesMeet()
		{
			Assert.Equal("#DIV/0!", ErrorConverter.ToErrorString(ErrorType.Div));
			Assert.Equal("#VALUE!", ErrorConverter.ToErrorString(ErrorType.Recursive));
			Assert.True(ErrorConverter.IsErrorText("#n/a"));
			Assert.False(ErrorConverter.IsErrorText("#N/A "));
			foreach (ErrorType error in new ErrorType[] { ErrorType.Null, ErrorType.Div, ErrorType.Value, ErrorType.Ref, ErrorType.Name, ErrorType.Number, ErrorType.NA })
			{
				bool isError;
				Assert.Equal(error, ErrorConverter.ParseError(ErrorConverter.ToErrorString(error), out isError));
				Assert.Equal(error, ErrorConverter.FromCode(ErrorConverter.ToErrorCode(error)));
			}
		}
	}
}

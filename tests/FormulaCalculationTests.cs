using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using Aspose.Cells;
using App.Formatting.Tokens;
using Xunit;

namespace Cells.Tests
{
	public class FormulaCalculationTests
	{
		private static Cell Calculate(string formula)
		{
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				Workbook workbook = new Workbook();
				Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
				cells["A1"].PutValue(2);
				cells["A2"].PutValue(3);
				cells["B1"].PutValue(1);
				cells["B2"].PutValue(5);
				cells["B3"].PutValue(10);
				cells["B4"].PutValue("x");
				cells["C1"].PutValue(1);
				cells["C2"].PutValue(2);
				cells["C3"].PutValue(3);
				cells["D1"].PutValue("a");
				cells["D2"].PutValue("b");
				cells["D3"].PutValue("c");
				cells["E1"].PutValue(1);
				cells["E2"].PutValue(2);
				cells["E3"].PutValue(3);
				cells["G1"].Formula = formula;
				workbook.CalculateFormula();
				return cells["G1"];
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}

		[Fact]
		public void CalculateFormulaGivesEachFormulaCellItsValue()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(2);
			cells["A2"].PutValue(3);
			cells["A3"].Formula = "=A1*A2+1";
			workbook.CalculateFormula();
			Assert.Equal(7.0, Convert.ToDouble(cells["A3"].Value));
			Assert.Equal(7, cells["A3"].IntValue);
		}

		[Theory]
		[InlineData("=\"a\"&A1", "a2")]
		[InlineData("=1/0", "#DIV/0!")]
		[InlineData("=A1=2", "True")]
		[InlineData("=0.1+0.2=0.3", "True")]
		[InlineData("=IF(A1>2,\"big\",\"small\")", "small")]
		[InlineData("=CHOOSE(2,\"a\",\"b\")", "b")]
		[InlineData("=ISERROR(1/0)", "True")]
		[InlineData("=ROUND(2.345,2)", "2.35")]
		[InlineData("=MOD(-3,2)", "1")]
		[InlineData("=GCD(12,18)", "6")]
		[InlineData("=ROMAN(1999)", "MCMXCIX")]
		[InlineData("=LOG(8,2)", "3")]
		[InlineData("=ROUND(STDEV(2,4,4,4,5,5,7,9),5)", "2.13809")]
		[InlineData("=COUNTIF(B1:B4,\">4\")", "2")]
		[InlineData("=SUMIF(B1:B4,\">=5\")", "15")]
		[InlineData("=COUNTIF(B1:C4,5)", "1")]
		[InlineData("=VLOOKUP(2,C1:D3,2,FALSE)", "b")]
		[InlineData("=MATCH(3,C1:C3,0)", "3")]
		[InlineData("=INDEX(C1:D3,3,2)", "c")]
		[InlineData("=LOOKUP(2,C1:C3,D1:D3)", "b")]
		[InlineData("=PROPER(\"hello world\")", "Hello World")]
		[InlineData("=SUBSTITUTE(\"a-b-c\",\"-\",\"+\")", "a+b+c")]
		[InlineData("=DAYS360(DATE(2020,1,31),DATE(2020,3,31))", "60")]
		[InlineData("=DAYS360(DATE(2023,2,28),DATE(2023,3,31))", "30")]
		[InlineData("=EOMONTH(DATE(2021,1,15),1)", "44255")]
		[InlineData("=ROUND(PMT(0.08/12,10,10000),2)", "-1037.03")]
		[InlineData("=ROUND(FV(0.06/12,10,-200,-500,1),2)", "2581.4")]
		[InlineData("=ROUND(TBILLPRICE(DATE(2008,3,31),DATE(2008,6,1),0.09),2)", "98.45")]
		[InlineData("=ROUND(BINOMDIST(6,10,0.5,FALSE),6)", "0.205078")]
		[InlineData("=ROUND(CHIDIST(18.307,10),3)", "0.05")]
		[InlineData("=ROUND(NORMSINV(0.975),5)", "1.95996")]
		[InlineData("=IMABS(\"3+4i\")", "5")]
		[InlineData("=DEC2BIN(10)", "1010")]
		[InlineData("=HEX2DEC(\"FF\")", "255")]
		[InlineData("=SLOPE(C1:C3,E1:E3)", "1")]
		[InlineData("=INTERCEPT(C1:C3,E1:E3)", "0")]
		[InlineData("=FORECAST(4,C1:C3,E1:E3)", "4")]
		[InlineData("=SUMPRODUCT(C1:C3,C1:C3)", "14")]
		[InlineData("=SUMPRODUCT(ROW(C1:C3)*1)", "6")]
		[InlineData("=SUMPRODUCT(1/COUNTIF(B1:B3,B1:B3))+SUMPRODUCT(SUMIF(C1:C3,C1:C3))+SUMPRODUCT(COUNTIFS(C1:C3,C1:C3))", "12")]
		[InlineData("=SUMPRODUCT(SUMIF(C1:C3,C1:C3,C1:C3))", "6")]
		[InlineData("=SLOPE(C1:C3,C1:C3)", "1")]
		[InlineData("=FORECAST(4,C1:C3,C1:C3)", "4")]
		[InlineData("=MDETERM({1,2;3,4})", "-2")]
		[InlineData("=IMSUM(\"3+4i\",\"1-2i\")", "4+2i")]
		[InlineData("=IMLN(\"-1\")", "3.14159265358979i")]
		[InlineData("=MROUND(1E+300,3)", "1E+300")]
		[InlineData("=ROUND(PRICEMAT(DATE(2008,2,15),DATE(2008,4,13),DATE(2007,11,11),0.061,0.061,0),4)", "99.9845")]
		[InlineData("=AMORLINC(2400,DATE(2008,8,19),DATE(2008,12,31),300,1,0.15,1)", "360")]
		[InlineData("=SUM(INDIRECT(\"C1:C3\"))", "6")]
		[InlineData("=SUM(OFFSET(A1,1,2,2,1))", "5")]
		[InlineData("=CELL(\"address\",B3)", "$B$3")]
		[InlineData("=ADDRESS(1,1,1,TRUE,\"My Sheet\")", "'My Sheet'!$A$1")]
		[InlineData("=NPV(0.1,110,121)", "200")]
		[InlineData("=NPER(0,-100,1000)", "10")]
		[InlineData("=COUNT(1,\"2\",\"a\",TRUE)", "3")]
		[InlineData("=N(TRUE)&T(\"a\")", "1a")]
		[InlineData("=AREAS((A1:B2,C1:C3))", "2")]
		[InlineData("=AVERAGEA(B1:B4)", "4")]
		[InlineData("=LCM(4,6)", "12")]
		[InlineData("=SUMXMY2({2,3,9},{6,5,11})", "24")]
		[InlineData("=ROUND(PEARSON({9,7,5,3,1},{10,6,1,5,3}),6)", "0.699379")]
		[InlineData("=ROUND(CHITEST({58,35;11,25;10,23},{45.35,47.65;17.56,18.44;16.09,16.91}),6)", "0.000308")]
		[InlineData("=AVERAGEIF(B1:B4,\">4\")", "7.5")]
		[InlineData("=SUMIFS(C1:C3,B1:B3,\">1\",E1:E3,\"<3\")", "2")]
		[InlineData("=INDEX(MMULT({1,2;3,4},{5;6}),2,1)", "39")]
		[InlineData("=INDEX(LINEST({1,9,5,7},{0,4,2,3}),1)", "2")]
		[InlineData("=ROUND(MIRR({-120000,39000,30000,21000,37000,46000},0.1,0.12),6)", "0.126094")]
		[InlineData("=QUARTILE({1,2,4,7,8,9,10,12},1)", "3.5")]
		[InlineData("=SERIESSUM(2,1,2,{3,4})", "38")]
		[InlineData("=SUMPRODUCT(--(E1:E3>1))", "2")]
		[InlineData("=IFERROR(1/0,AND(B1:B4,OR(FALSE,1)))", "True")]
		[InlineData("=YEAR(DATE(2021,3,15))&\"-\"&WEEKDAY(DATE(2021,3,15),2)", "2021-1")]
		[InlineData("=LARGE(B1:B4,2)", "5")]
		[InlineData("=HLOOKUP(2,A1:A1,1,FALSE)", "2")]
		[InlineData("=GCD(12,\"18\")", "6")]
		[InlineData("=POWER(-2,3)", "-8")]
		[InlineData("=ROUND(ERF(0.5,1),6)", "0.322201")]
		[InlineData("=DELTA(0)", "1")]
		[InlineData("=ROUND(MIRR({-100,50,-20,80},0.1,0.12),6)", "0.069918")]
		[InlineData("=ROUND(YIELD(DATE(2008,2,15),DATE(2008,6,15),0.0575,99,100,2,0),6)", "0.087536")]
		[InlineData("=ACCRINT(DATE(2020,1,1),DATE(2020,7,1),DATE(2021,1,1),0.1,1000,2,0)", "100")]
		[InlineData("=ACCRINT(DATE(2020,1,1),DATE(2020,4,1),DATE(2020,10,1),0.1,1000,4,0)", "75")]
		[InlineData("=SUBTOTAL(5,C1:C3)", "1")]
		[InlineData("=SUBTOTAL(105,E1:E3)", "1")]
		public void FunctionsGiveTheirResults(string formula, string expected)
		{
			Assert.Equal(expected, Convert.ToString(Calculate(formula).Value, CultureInfo.InvariantCulture));
		}

		[Fact]
		public void AnAreaOfALinkedWorkbookWithOneStoredRowIsReadOnce()
		{
			Workbook workbook = new Workbook();
			SheetData link = new SheetData();
			link.Type = LinkEntryType.Item0;
			link.SetReference("Book2.xlsx");
			link.SetSheetNames(new string[] { "Sheet1" });
			link.CreateRowList(0).SetValue(0, 0, 5.0);
			link.GetSheetRows(0).SetValue(0, 1, 3.0);
			workbook.Worksheets.GetExternalLinks().Add(link);
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["C1"].Formula = "=SUM([1]Sheet1!A1:B3)";
			cells["C2"].Formula = "=SUM([1]Sheet1!A1:A3)";
			cells["C3"].Formula = "=SUMPRODUCT([1]Sheet1!A1:B3*1)";
			cells["C4"].Formula = "=SUMPRODUCT([1]Sheet1!B1:C1,{1,1})";
			cells["C5"].Formula = "=SUMPRODUCT([1]Sheet1!A1:B3)";
			cells["C6"].Formula = "=SUMIF([1]Sheet1!A1:B1,\">2\")";
			workbook.CalculateFormula();
			Assert.Equal(new object[] { 8.0, 5.0, 8.0, 3.0, 8.0, 8.0 }, new object[] { cells["C1"].Value, cells["C2"].Value, cells["C3"].Value, cells["C4"].Value, cells["C5"].Value, cells["C6"].Value });
		}

		[Fact]
		public void LookupsSearchARowOrAColumnOfALinkedWorkbook()
		{
			Workbook workbook = new Workbook();
			SheetData link = new SheetData();
			link.Type = LinkEntryType.Item0;
			link.SetReference("Book2.xlsx");
			link.SetSheetNames(new string[] { "Sheet1" });
			link.CreateRowList(0);
			for (int i = 1; i <= 8; i++)
			{
				link.GetSheetRows(0).SetValue(0, i, i * 10.0);
				link.GetSheetRows(0).SetValue(i, 0, i * 10.0);
			}
			workbook.Worksheets.GetExternalLinks().Add(link);
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["K1"].Formula = "=MATCH(30,[1]Sheet1!A2:A9,0)";
			cells["K2"].Formula = "=MATCH(30,[1]Sheet1!B1:I1,0)";
			cells["K3"].Formula = "=MATCH(35,[1]Sheet1!B1:I1,1)";
			cells["K4"].Formula = "=MATCH(35,[1]Sheet1!C1:I1,1)";
			workbook.CalculateFormula();
			Assert.Equal(new object[] { 3.0, 3.0, 3.0, 2.0 }, new object[] { cells["K1"].Value, cells["K2"].Value, cells["K3"].Value, cells["K4"].Value });
		}

		[Fact]
		public void AnArrayFormulaGivesEachCellOfItsAreaItsElement()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			for (int i = 0; i < 3; i++)
			{
				cells[i, 4].PutValue(i + 1);
				cells[i, 5].PutValue(i + 4);
			}
			cells["G1"].SetArrayFormula("=E1:E3*F1:F3", 3, 1);
			workbook.CalculateFormula();
			Assert.Equal(new object[] { 4.0, 10.0, 18.0 }, new object[] { cells["G1"].Value, cells["G2"].Value, cells["G3"].Value });
		}

		[Fact]
		public void AnArrayFormulaCallsAFunctionOfAValueOnEachCellOfItsRange()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			for (int i = 0; i < 3; i++)
			{
				cells[i, 4].PutValue(i + 1);
			}
			cells["G1"].SetArrayFormula("=ABS(E1:E3-5)", 3, 1);
			cells["H1"].Formula = "=SUMPRODUCT(IF(D1:E1,1,5)*{1;1})";
			workbook.CalculateFormula();
			Assert.Equal(new object[] { 4.0, 3.0, 2.0 }, new object[] { cells["G1"].Value, cells["G2"].Value, cells["G3"].Value });
			Assert.Equal(12.0, cells["H1"].Value);
		}

		private class DoubleFunction : ICustomFunction
		{
			public object CalculateCustomFunction(string functionName, ArrayList paramsList, ArrayList contextObjects)
			{
				return functionName == "MYDOUBLE" ? (object)(Convert.ToDouble(paramsList[0]) * 2) : null;
			}
		}

		[Fact]
		public void ACustomFunctionAnswersAFunctionTheEngineDoesNotKnow()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].Formula = "=MYDOUBLE(21)";
			workbook.CalculateFormula(new DoubleFunction());
			Assert.Equal(42.0, Convert.ToDouble(cells["A1"].Value));
		}

		[Fact]
		public void AThreeDimensionalCellReferenceReadsEverySheet()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(1);
			workbook.Worksheets[workbook.Worksheets.Add("S2")].Cells["A1"].PutValue(2);
			Cell cell = workbook.Worksheets[0].Cells["B1"];
			cell.Formula = "=SUM(Sheet1:S2!A1)";
			workbook.CalculateFormula();
			Assert.Equal(3.0, cell.Value);
		}

		[Fact]
		public void AFormulaCellMetThroughAReferenceIsCalculatedFirst()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].Formula = "=A2+1";
			cells["A2"].Formula = "=5";
			workbook.CalculateFormula();
			Assert.Equal(6.0, Convert.ToDouble(cells["A1"].Value));
			Assert.Equal(5.0, Convert.ToDouble(cells["A2"].Value));
		}

		[Fact]
		public void ACircularReferenceLeavesItsCellsZeroAndTheCalculationGoesOn()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].Formula = "=A1+1";
			cells["B1"].Formula = "=B2+1";
			cells["B2"].Formula = "=B1+1";
			cells["C1"].Formula = "=2*3";
			workbook.CalculateFormula();
			Assert.Equal(new object[] { 0.0, 0.0, 0.0, 6.0 }, new object[] { cells["A1"].Value, cells["B1"].Value, cells["B2"].Value, cells["C1"].Value });
		}
	}
}

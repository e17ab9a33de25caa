using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using Aspose.Cells;
using Aspose.Cells.Pivot;
using App.Formatting.Tokens;
using Xunit;

namespace Cells.Tests
{
	public class FormulaEvaluatorTests
	{
		private class Doubler : ICustomFunction
		{
			public object CalculateCustomFunction(string functionName, ArrayList paramsList, ArrayList contextObjects)
			{
				return functionName == "MYDOUBLE" ? (object)(2 * Convert.ToDouble(paramsList[0])) : null;
			}
		}

		private static object Calculate(Workbook workbook, string formula)
		{
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				return workbook.Worksheets[0].CalculateFormula(formula);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}

		private static object Calculate(string formula)
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(2);
			workbook.Worksheets[0].Cells["A2"].PutValue(3);
			return Calculate(workbook, formula);
		}

		[Fact]
		public void CalculateFormulaReadsCellsThroughTheEvaluator()
		{
			Assert.Equal(11.0, Calculate("=A1*A2+SUM(A1:A2)"));
		}

		[Fact]
		public void TypedBooleansAndNumberTextCountAsTheirNumbers()
		{
			Workbook workbook = new Workbook();
			Assert.Equal(2.0, Calculate(workbook, "=SUM(TRUE,1)"));
			Assert.Equal(2.0, Calculate(workbook, "=AVERAGE(TRUE,3)"));
			Assert.Equal(5.0, Calculate(workbook, "=MAX(\"5\",2)"));
			Assert.Equal(1.0, Calculate(workbook, "=MIN(\"1\",2)"));
			Assert.Equal(4.0, Calculate(workbook, "=ABS(\"-4\")"));
			Assert.Equal(1.0, Calculate(workbook, "=INT(TRUE)"));
			Assert.Equal(2.0, Calculate(workbook, "=EVEN(TRUE)"));
			Assert.Equal(2.0, Calculate(workbook, "=GEOMEAN(TRUE,4)"));
			Assert.Equal(0.57735, (double)Calculate(workbook, "=STDEV(1,2,TRUE)"), 5);
			Assert.Equal(2.0, Calculate(workbook, "=COUNT(TRUE,\"x\",1)"));
			Assert.Equal("#VALUE!", Calculate(workbook, "=SUM(\"x\",1)"));
		}

		[Fact]
		public void BooleansAndTextInCellsArePassedOverByPlainFunctionsAndCountedByTheAFunctions()
		{
			Workbook workbook = MixedColumn();
			Assert.Equal(3.0, Calculate(workbook, "=SUM(A1,A2,A3)"));
			Assert.Equal(5.5, Calculate(workbook, "=SUM(A1:A5)"));
			Assert.Equal(3.0, Calculate(workbook, "=AVERAGE(A1,A2,A3)"));
			Assert.Equal(4.0 / 3.0, (double)Calculate(workbook, "=AVERAGEA(A1,A2,A3)"), 10);
			Assert.Equal(2.75, Calculate(workbook, "=AVERAGE(A1:A5)"));
			Assert.Equal(1.3, (double)Calculate(workbook, "=AVERAGEA(A1:A5)"), 10);
			Assert.Equal(2.5, Calculate(workbook, "=MIN(A1:A5)"));
			Assert.Equal(0.0, Calculate(workbook, "=MINA(A1:A5)"));
			Assert.Equal(3.0, Calculate(workbook, "=MAXA(A1:A5)"));
			Assert.Equal(0.125, (double)Calculate(workbook, "=VAR(A1:A5)"), 10);
			Assert.Equal(1.95, (double)Calculate(workbook, "=VARA(A1:A5)"), 10);
			Assert.Equal(5.5, Calculate(workbook, "=SUMIF(A1:A5,\">2\")"));
		}

		[Fact]
		public void IndirectAndOtherSheets()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(2);
			workbook.Worksheets.Add("Sheet2");
			workbook.Worksheets[1].Cells["A1"].PutValue("y");
			Assert.Equal(2.0, Calculate(workbook, "=INDIRECT(\"A1\")"));
			Assert.Equal("yx", Calculate(workbook, "=Sheet2!A1&\"x\""));
		}

		[Fact]
		public void Functions()
		{
			Assert.Equal(-87.92, Math.Round((double)Calculate("=PMT(0.1/12,12,1000)"), 2));
			Assert.Equal(10.0, Calculate("=NPER(0,-100,1000)"));
			Assert.Equal("#VALUE!", Calculate("=VALUE(\"abc\")"));
			Assert.Equal(true, Calculate("=TRUE>\"z\""));
			Assert.Equal(3.178, Math.Round((double)Calculate("=GAMMALN(5)"), 3));
			Assert.Equal(2.0, Calculate("=MATCH(3,{1,3,5},0)"));
			Assert.Equal(2.0, Calculate("=STDEVP(2,4,4,4,5,5,7,9)"));
			Assert.Equal("1010", Calculate("=DEC2BIN(10)"));
			Assert.Equal(2.0, Calculate("=WEEKDAY(DATE(2024,1,1))"));
			Assert.Equal("#NUM!", Calculate("=EXP(710)"));
			Assert.Equal(0.069918, Math.Round((double)Calculate("=MIRR({-100,50,-20,80},0.1,0.12)"), 6));
			Assert.Equal(0.087536, Math.Round((double)Calculate("=YIELD(DATE(2008,2,15),DATE(2008,6,15),0.0575,99,100,2,0)"), 6));
			Assert.Equal(100.0, Calculate("=ACCRINT(DATE(2020,1,1),DATE(2020,7,1),DATE(2021,1,1),0.1,1000,2,0)"));
			Assert.Equal(75.0, Calculate("=ACCRINT(DATE(2020,1,1),DATE(2020,4,1),DATE(2020,10,1),0.1,1000,4,0)"));
			Assert.Equal(110.0, Calculate("=COUPDAYSNC(DATE(2011,1,25),DATE(2011,11,15),2,4)"));
			Assert.Equal(1.125, (double)Calculate("=DOLLARDE(1.1,8)"), 10);
			Assert.Equal(1.1, (double)Calculate("=DOLLARFR(1.125,8)"), 10);
			Assert.Equal(108.0, (double)Calculate("=VDB(1000,0,5,4,5)"), 10);
			Assert.Equal(51.84, (double)Calculate("=VDB(1000,0,5,4,5,2,TRUE)"), 10);
		}

		[Fact]
		public void IntRoundsDown()
		{
			Assert.Equal(-3.0, Calculate("=INT(-2.5)"));
		}

		[Fact]
		public void RemaindersQuotientsPowersComplexTextAndIndex()
		{
			Assert.Equal(0.0, Calculate("=MOD(-6,3)"));
			Assert.Equal("#DIV/0!", Calculate("=QUOTIENT(7,0)"));
			Assert.Equal("#NUM!", Calculate("=(-8)^0.4"));
			Assert.Equal(0.0, Calculate("=ABS(-(1>2))"));
			Assert.Equal(-3.0, Calculate("=IMREAL(\"-3-4i\")"));
			Assert.Equal("Xab", Calculate("=REPLACEB(\"abab\",1,2,\"X\")"));
			Assert.Equal("#VALUE!", Calculate("=SEARCH(\"a?c\",\"xxac\")"));
			Assert.Equal(5.0, Calculate("=SUM(SEARCH({\"b\",\"c\"},\"abc\"))"));
			Assert.Equal(10.0, Calculate("=SUM(INDEX({1,2;3,4},0,0))"));
		}

		[Fact]
		public void CorrelationOverCellRanges()
		{
			Assert.Equal(1.0, Calculate("=RSQ(A1:A2,A1:A2)"));
		}

		[Fact]
		public void RangeOperatorJoinsAReferenceFromAFunction()
		{
			Assert.Equal(5.0, Calculate("=SUM(A1:INDEX(A1:A2,2))"));
		}

		[Fact]
		public void IntersectionOfTwoRanges()
		{
			Assert.Equal(3.0, Calculate("=SUM(A1:A2 A2:B2)"));
		}

		[Fact]
		public void TextCriterionOverNumbers()
		{
			Assert.Equal(2.0, Calculate("=COUNTIF(A1:A2,\"<>x\")"));
		}

		[Fact]
		public void CriteriaRangeBelowTheData()
		{
			Assert.Equal(0.0, Calculate("=COUNTIF(A5:A6,1)"));
		}

		[Fact]
		public void ArrayFormulas()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1);
			cells["A2"].PutValue(2);
			cells["A3"].PutValue(3);
			cells["B1"].SetArrayFormula("=A1:A3*10", 3, 1);
			cells["C1"].SetArrayFormula("=SUM(A1:A3*A1:A3)", 1, 1);
			// A4 and A5 have no stored row on either side of the &.
			cells["D1"].SetArrayFormula("=A3:A5&A3:A5", 3, 1);
			// Here the row is missing on one side only.
			cells["E1"].SetArrayFormula("=A1:A3&A3:A5", 3, 1);
			cells["F1"].SetArrayFormula("=A3:A5&A1:A3", 3, 1);
			Assert.Equal(20.0, Calculate(workbook, "=B2"));
			Assert.Equal(10.0, cells["B1"].Value);
			Assert.Equal(20.0, cells["B2"].Value);
			Assert.Equal(30.0, cells["B3"].Value);
			Assert.Equal(14.0, Calculate(workbook, "=C1"));
			Assert.Equal("33|", Calculate(workbook, "=D1&\"|\"&D2"));
			Assert.Equal("13|2", Calculate(workbook, "=E1&\"|\"&E2"));
			Assert.Equal("31|2", Calculate(workbook, "=F1&\"|\"&F2"));
		}

		[Fact]
		public void Iteration()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].Formula = "=A2+1";
			cells["A2"].Formula = "=A1/2";
			workbook.Settings.Iteration = true;
			Assert.Equal(2.0, (double)Calculate(workbook, "=A1"), 2);
			Assert.Equal(1.0, (double)cells["A2"].Value, 2);
			workbook.Settings.Iteration = false;
			Assert.Equal(1.0, Calculate(workbook, "=A1"));
			Assert.Equal(0.0, cells["A2"].Value);
		}

		[Fact]
		public void ChainDeeperThanTheCalcStackIsCalculatedAgainWithALargerStack()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			for (int i = 0; i < 9; i++)
			{
				cells[i, 0].Formula = "=A" + (i + 2) + "+1";
			}
			cells[9, 0].PutValue(1);
			workbook.Settings.CalcStackSize = 3;
			Assert.Equal(10.0, Calculate(workbook, "=A1"));
			Assert.Equal(6.0, cells["A5"].Value);
		}

		[Fact]
		public void CustomFunction()
		{
			Workbook workbook = new Workbook();
			Assert.Equal(42.0, workbook.Worksheets[0].CalculateFormula("=MYDOUBLE(21)", new Doubler()));
			Assert.Equal("#NAME?", workbook.Worksheets[0].CalculateFormula("=MYDOUBLE(21)"));
		}

		[Fact]
		public void GetPivotDataSumsTheSourceRowsOfTheItem()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("Name");
			cells["B1"].PutValue("Amount");
			cells["A2"].PutValue("Ann");
			cells["B2"].PutValue(10);
			cells["A3"].PutValue("Bob");
			cells["B3"].PutValue(20);
			cells["A4"].PutValue("Ann");
			cells["B4"].PutValue(5);
			PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "Amounts")];
			pivot.AddFieldToArea(PivotFieldType.Row, "Name");
			pivot.AddFieldToArea(PivotFieldType.Data, "Amount");
			Assert.Equal(15.0, Calculate(workbook, "=GETPIVOTDATA(\"Amount\",D1,\"Name\",\"Ann\")"));
			Assert.Equal("#REF!", Calculate(workbook, "=GETPIVOTDATA(\"Amount\",D1,\"Name\",\"Cy\")"));
		}

		[Fact]
		public void EmptyFormulaIsRefused()
		{
			Workbook workbook = new Workbook();
			CellsException e = Assert.Throws<CellsException>(() => workbook.Worksheets[0].CalculateFormula(" = "));
			Assert.Equal(ExceptionType.Formula, e.Code);
		}

		[Fact]
		public void CalculatingOnAnEmptySheetLeavesItEmpty()
		{
			Workbook workbook = new Workbook();
			Assert.Equal(1.0, Calculate(workbook, "=ROW()"));
			Assert.Equal(0, workbook.Worksheets[0].Cells.Rows.Count);
		}

		[Fact]
		public void DateSystem1904()
		{
			Workbook workbook = new Workbook();
			object d1900 = Calculate(workbook, "=DATE(2024,1,1)");
			workbook.Settings.Date1904 = true;
			object d1904 = Calculate(workbook, "=DATE(2024,1,1)");
			Assert.Equal(1462.0, Convert.ToDouble(d1900) - Convert.ToDouble(d1904));
		}

		[Fact]
		public void ExternalReferencesReadTheLinksCachedValues()
		{
			Workbook workbook = new Workbook();
			SheetData link = new SheetData();
			link.Type = LinkEntryType.Item0;
			link.SetReference("Book2.xlsx");
			link.SetSheetNames(new string[] { "Sheet1" });
			link.CreateRowList(0).SetValue(0, 0, 5.0);
			link.GetSheetRows(0).SetValue(1, 1, "x");
			workbook.Worksheets.GetExternalLinks().Add(link);
			Assert.Equal(5.0, Calculate(workbook, "=[1]Sheet1!A1"));
			// SUM passes over the text in B2, as over a local area.
			Assert.Equal(5.0, Calculate(workbook, "=SUM([Book2.xlsx]Sheet1!A1:B2)"));
			// A cell the link holds no value for is empty.
			Assert.Null(Calculate(workbook, "=[1]Sheet1!B1"));
			// The workbook's own calculation reads the same cache.
			Aspose.Cells.Cell cell = workbook.Worksheets[0].Cells["C1"];
			cell.Formula = "=SUM([1]Sheet1!A1:B2)";
			workbook.CalculateFormula();
			Assert.Equal("=SUM([1]Sheet1!A1:B2)", cell.Formula);
			Assert.Equal(5.0, cell.Value);
		}

		private static Workbook MixedColumn()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(3);
			cells["A2"].PutValue(true);
			cells["A3"].PutValue("7");
			cells["A4"].PutValue("text");
			cells["A5"].PutValue(2.5);
			return workbook;
		}

		[Fact]
		public void StatisticsPassOverBooleansAndTextInSingleCellReferences()
		{
			Workbook workbook = MixedColumn();
			Assert.Equal(2.73861, (double)Calculate(workbook, "=GEOMEAN(A1,A2,A5)"), 5);
			Assert.Equal(0.125, (double)Calculate(workbook, "=VAR(A1,A2,A5)"), 10);
			Assert.Equal(0.125, (double)Calculate(workbook, "=VAR(A1,A2,A3,A4,A5)"), 10);
			Assert.Equal(2.75, Calculate(workbook, "=MEDIAN(A1,A2,A3,A4,A5)"));
			Assert.Equal(15.25, Calculate(workbook, "=SUMSQ(A1,A2,A5)"));
			Assert.Equal("#DIV/0!", Calculate(workbook, "=SKEW(A1,A2,A5)"));
			// The A-suffixed functions count them as in a range: TRUE 1, text 0.
			Assert.Equal(1.95, (double)Calculate(workbook, "=VARA(A1,A2,A3,A4,A5)"), 10);
			// Typed literals still count: TRUE as 1, "7" as 7.
			Assert.Equal(1.08333, (double)Calculate(workbook, "=VAR(3,TRUE,2.5)"), 5);
			Assert.Equal(6.5625, (double)Calculate(workbook, "=VAR(3,TRUE,\"7\",2.5)"), 10);
		}

		[Fact]
		public void BooleanCellsMeetNoNumericCriterion()
		{
			Workbook workbook = MixedColumn();
			Assert.Equal(2.0, Calculate(workbook, "=COUNTIF(A1:A5,\">2\")"));
			Assert.Equal(2.0, Calculate(workbook, "=COUNTIFS(A1:A5,\">2\")"));
			Assert.Equal(4.0, Calculate(workbook, "=COUNTIF(A1:A5,\"<>3\")"));
			Assert.Equal(1.0, Calculate(workbook, "=COUNTIF(A1:A5,TRUE)"));
		}

		[Fact]
		public void IfConditionTextOtherThanTrueOrFalseIsValueError()
		{
			Workbook workbook = MixedColumn();
			Assert.Equal("#VALUE!", Calculate(workbook, "=IF(A4,1,2)"));
			Assert.Equal("#VALUE!", Calculate(workbook, "=IF(A3,1,2)"));
			Assert.Equal(1.0, Calculate(workbook, "=IF(A2,1,2)"));
			Assert.Equal(1.0, Calculate(workbook, "=IF(\"TRUE\",1,2)"));
			Assert.Equal(1.0, Calculate(workbook, "=IF(A5,1,2)"));
		}

		[Fact]
		public void ModeTakesNumbersFromAllItsArguments()
		{
			Workbook workbook = MixedColumn();
			Assert.Equal(2.0, Calculate(workbook, "=MODE(1,2,2)"));
			Assert.Equal(3.0, Calculate(workbook, "=MODE(A1:A5,3)"));
			Assert.Equal(3.0, Calculate(workbook, "=MODE(A1,A1,A5)"));
			// TRUE and "7" from cells are passed over, so nothing repeats.
			Assert.Equal("#N/A", Calculate(workbook, "=MODE(A2,A2,A3,A3,1)"));
		}
	}
}

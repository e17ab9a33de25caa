using System;
using System.Globalization;
using System.Threading;
using App.Formatting.Tokens;
using Aspose.Cells;
using Formulas;
using Xunit;

namespace Cells.Tests
{
	public class FormulaTokenTests
	{
		private static Workbook MakeWorkbook()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add("Sheet2");
			workbook.Worksheets.Add("My Sheet");
			return workbook;
		}

		private static byte[] Tokens(Workbook workbook, string formula)
		{
			return workbook.Worksheets.Formula.Parse(0, 0, 0, formula, 0);
		}

		[Theory]
		[InlineData("=SUM(Sheet2!A1:B2)*2")]
		[InlineData("=IF(A1>0,\"pos\",\"neg\")")]
		[InlineData("=\"a\"&B1")]
		[InlineData("=-A1^2")]
		[InlineData("={1,2;3,4}")]
		[InlineData("='My Sheet'!$A$1")]
		public void FormulaReadsBackAsWritten(string formula)
		{
			Workbook workbook = MakeWorkbook();
			Cell cell = workbook.Worksheets[0].Cells["C3"];
			cell.Formula = formula;
			Assert.Equal(formula, cell.Formula);
		}

		[Fact]
		public void ArrayFormulaReadsBackOnEachCell()
		{
			Workbook workbook = MakeWorkbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].SetArrayFormula("=B1:B3*C1:C3", 3, 1);
			Assert.Equal("=B1:B3*C1:C3", cells["A1"].Formula);
			Assert.Equal("=B1:B3*C1:C3", cells["A2"].Formula);
			Assert.Equal("=B1:B3*C1:C3", cells["A3"].Formula);
			Assert.Null(cells["A4"].Formula);
		}

		[Theory]
		[InlineData("=SUM(1,")]
		[InlineData("=(1+2")]
		[InlineData("=1+")]
		[InlineData("=ROUND(1)")]
		[InlineData("={1,2;3}")]
		[InlineData("=Nowhere!A1")]
		[InlineData("=\"open")]
		[InlineData("=#BAD!")]
		public void InvalidFormulaIsRefusedAsFormulaError(string formula)
		{
			Workbook workbook = MakeWorkbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			CellsException error = Assert.Throws<CellsException>(() => cell.Formula = formula);
			Assert.Equal(ExceptionType.Formula, error.Code);
			Assert.Null(cell.Formula);
		}

		[Fact]
		public void UnknownFunctionIsKeptAsName()
		{
			Workbook workbook = MakeWorkbook();
			byte[] tokens = Tokens(workbook, "=MYFUNC(A1,2)");
			// tName (value class) for the name, the two arguments, then tFuncVar with three
			// operands and function number 255.
			Assert.Equal(0x43, tokens[0]);
			Assert.Equal(new byte[] { 0x42, 3, 255, 0 }, new byte[] { tokens[tokens.Length - 4], tokens[tokens.Length - 3], tokens[tokens.Length - 2], tokens[tokens.Length - 1] });
			Assert.Equal("MYFUNC", workbook.Worksheets.Formula.GetNameText(BitConverter.ToUInt16(tokens, 1) - 1));
			Cell cell = workbook.Worksheets[0].Cells["A2"];
			cell.Formula = "=myfunc(A1,2)";
			Assert.Equal("=MYFUNC(A1,2)", cell.Formula);
		}

		[Fact]
		public void OperatorsFollowPrecedence()
		{
			Workbook workbook = MakeWorkbook();
			// 1+2*3: operands 1 2 3, then multiply (5), then add (3).
			Assert.Equal(new byte[] { 30, 1, 0, 30, 2, 0, 30, 3, 0, 5, 3 }, Tokens(workbook, "=1+2*3"));
			// -2^2: negation binds tighter than power.
			Assert.Equal(new byte[] { 30, 2, 0, 19, 30, 2, 0, 7 }, Tokens(workbook, "=-2^2"));
			// 1&2=3: concatenation before comparison; 50%: percent after its operand.
			Assert.Equal(new byte[] { 30, 1, 0, 30, 2, 0, 8, 30, 3, 0, 11 }, Tokens(workbook, "=1&2=3"));
			Assert.Equal(new byte[] { 30, 50, 0, 20 }, Tokens(workbook, "=50%"));
			// Power is taken left to right.
			Assert.Equal(new byte[] { 30, 2, 0, 30, 3, 0, 7, 30, 2, 0, 7 }, Tokens(workbook, "=2^3^2"));
		}

		[Theory]
		[InlineData("=SUM(A:A,$1:$2)")]
		[InlineData("=SUM((A1:B2,C3),A1:B2 B1:C3)")]
		[InlineData("=SUM(Sheet1:Sheet2!A1)")]
		[InlineData("=COUNTIF(Sheet2!$B:$B,\">4\")")]
		[InlineData("=\"say \"\"hi\"\"\"")]
		[InlineData("=IF(ISERROR(#N/A),TRUE,FALSE)")]
		[InlineData("=1.5E+20-0.25")]
		[InlineData("=Total*2")]
		[InlineData("=SUM(1,,2)")]
		[InlineData("=PI()")]
		[InlineData("=EOMONTH(A1,1)")]
		[InlineData("={\"a\",TRUE;#DIV/0!,-1.5}")]
		[InlineData("=A1:B2:C3")]
		public void TokensReadBackAsWritten(string formula)
		{
			Workbook workbook = MakeWorkbook();
			Cell cell = workbook.Worksheets[0].Cells["D4"];
			cell.Formula = formula;
			Assert.Equal(formula, cell.Formula);
		}

		[Fact]
		public void TextIsTidiedOnReadBack()
		{
			Workbook workbook = MakeWorkbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			cell.Formula = " = sum( a1 : $b$2 ) + 'Sheet2'!c1 + round(1.50,0) ";
			Assert.Equal("=SUM(A1:$B$2)+Sheet2!C1+ROUND(1.5,0)", cell.Formula);
		}

		[Fact]
		public void SheetNamesAreQuotedWhereTheyMustBe()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add("It's");
			workbook.Worksheets.Add("A1");
			workbook.Worksheets.Add("2019");
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			cell.Formula = "='It''s'!A1+'A1'!B2+'2019'!C3";
			Assert.Equal("='It''s'!A1+'A1'!B2+'2019'!C3", cell.Formula);
		}

		[Fact]
		public void ReferenceArgumentsTakeTheClassTheFunctionAsks()
		{
			Workbook workbook = MakeWorkbook();
			// Alone, an area is a value (0x45); as the argument of SUM it is a reference (0x25);
			// SUMPRODUCT asks for arrays (0x65).
			Assert.Equal(0x45, Tokens(workbook, "=A1:B2")[0]);
			Assert.Equal(0x25, Tokens(workbook, "=SUM(A1:B2)")[0]);
			Assert.Equal(0x65, Tokens(workbook, "=SUMPRODUCT(A1:B2)")[0]);
			// A fixed argument count gives tFunc (0x41), a varying one tFuncVar (0x42).
			Assert.Equal(0x41, Tokens(workbook, "=ABS(1)")[3]);
			Assert.Equal(0x42, Tokens(workbook, "=SUM(1)")[3]);
		}

		[Fact]
		public void FormulaTreeHoldsFunctionsOperatorsAndOperands()
		{
			Workbook workbook = MakeWorkbook();
			Cell cell = workbook.Worksheets[0].Cells["C1"];
			cell.Formula = "=SUM(A1,(2))*-B1";
			FormulaNode root = workbook.Worksheets.Formula.method_11(cell);
			Assert.Equal(FormulaNodeType.Operator, root.Type);
			Assert.Equal(5, root.GetTokens()[0]);
			FormulaNode sum = (FormulaNode)root.GetChildren()[0];
			Assert.Equal(FormulaNodeType.Function, sum.Type);
			Assert.Equal("SUM", sum.GetLabel());
			Assert.Equal(2, sum.GetChildren().Count);
			// A1 as a reference operand; the parentheses around 2 leave no node.
			Assert.Equal(new byte[] { 0x24, 0, 0, 0, 0xC0 }, ((FormulaNode)sum.GetChildren()[0]).GetTokens());
			Assert.Equal(FormulaNodeType.Operand, ((FormulaNode)sum.GetChildren()[1]).Type);
			Assert.Equal(new byte[] { 30, 2, 0 }, ((FormulaNode)sum.GetChildren()[1]).GetTokens());
			FormulaNode negate = (FormulaNode)root.GetChildren()[1];
			Assert.Equal(new byte[] { 19 }, negate.GetTokens());
			Assert.Same(root, negate.GetParent());
			Assert.Equal(0x44, ((FormulaNode)negate.GetChildren()[0]).GetTokens()[0]);
		}

		[Fact]
		public void FormulaTreeOfNamesArraysAndArrayCells()
		{
			Workbook workbook = MakeWorkbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].Formula = "=MYFUNC({1,\"x\"})";
			FormulaNode call = workbook.Worksheets.Formula.method_11(cells["A1"]);
			Assert.Equal(FormulaNodeType.const_5, call.Type);
			Assert.Equal("MYFUNC", call.GetLabel());
			FormulaNode array = (FormulaNode)call.GetChildren()[0];
			FormulaNode[][] values = (FormulaNode[][])array.GetChildren()[0];
			Assert.Equal(new byte[] { 31, 0, 0, 0, 0, 0, 0, 0xF0, 0x3F }, values[0][0].GetTokens());
			Assert.Equal(new byte[] { 23, 1, 0, (byte)'x' }, values[0][1].GetTokens());
			cells["B1"].SetArrayFormula("=ROW(C1:C2)", 2, 1);
			FormulaNode row = workbook.Worksheets.Formula.method_11(cells["B2"]);
			Assert.Equal("ROW", row.GetLabel());
			Assert.Null(workbook.Worksheets.Formula.method_11(cells["D1"]));
		}

		[Fact]
		public void CopiedFormulaPointsIntoTheOtherWorkbook()
		{
			Workbook source = MakeWorkbook();
			byte[] tokens = Tokens(source, "=SUM('My Sheet'!A1,Sheet2!B1,Total)");
			Workbook destination = new Workbook();
			destination.Worksheets.Add("My Sheet");
			FormulaInfo info = new FormulaInfo();
			info.Copy(new FormulaInfo(tokens, CellArea.CreateCellArea(0, 0, 1, 0), true), source.Worksheets, destination.Worksheets);
			Assert.True(info.IsArray());
			Assert.Equal(1, info.CellArea.EndRow);
			// Sheet2 is missing from the destination, so its reference becomes #REF!.
			Assert.Equal("=SUM('My Sheet'!A1,#REF!B1,Total)", destination.Worksheets.Formula.GetFormula(info.Formula, 0, 0));
		}

		[Fact]
		public void NumbersIgnoreTheCurrentCulture()
		{
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			try
			{
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				Workbook workbook = MakeWorkbook();
				Cell cell = workbook.Worksheets[0].Cells["A1"];
				cell.Formula = "=1.5+0.25*1E-3";
				Assert.Equal("=1.5+0.25*0.001", cell.Formula);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}

		[Fact]
		public void PuttingAValueClearsTheFormula()
		{
			Workbook workbook = MakeWorkbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			cell.Formula = "=1+1";
			cell.PutValue(5);
			Assert.Null(cell.Formula);
			Assert.Equal(5, Convert.ToInt32(cell.Value));
		}
	}
}

using System;
using System.Globalization;
using System.Threading;
using App.Formatting.Tokens;
using Aspose.Cells;
using Xunit;

namespace Cells.Tests
{
	public class NumberFormatTests : IDisposable
	{
		private readonly CultureInfo previous = Thread.CurrentThread.CurrentCulture;

		public NumberFormatTests()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentCulture = this.previous;
		}

		private static CalculationOptions EnUs()
		{
			return new CalculationOptions(new CultureInfo("en-US"), false);
		}

		private static string Show(object value, string code)
		{
			return NameResolver.Format(value, code, EnUs()).StringValue;
		}

		[Fact]
		public void CellShowsValueByCustomFormat()
		{
			Cell cell = new Workbook().Worksheets[0].Cells["A1"];
			cell.PutValue(1234.567);
			Style style = cell.GetStyle();
			style.Custom = "#,##0.00";
			cell.SetStyle(style);
			Assert.Equal("1,234.57", cell.StringValue);
		}

		[Fact]
		public void CellShowsValueByBuiltinNumber()
		{
			Cell cell = new Workbook().Worksheets[0].Cells["A1"];
			cell.PutValue(0.256);
			Style style = cell.GetStyle();
			style.Number = 10;
			cell.SetStyle(style);
			Assert.Equal("25.60%", cell.StringValue);
		}

		[Fact]
		public void IsoDate()
		{
			Assert.Equal("2023-03-15", Show(45000.0, "yyyy-mm-dd"));
		}

		[Fact]
		public void TwelveHourTime()
		{
			Assert.Equal("6:00 PM", Show(0.75, "h:mm AM/PM"));
		}

		[Fact]
		public void ElapsedHours()
		{
			Assert.Equal("36:00", Show(1.5, "[h]:mm"));
		}

		[Fact]
		public void ConditionalSections()
		{
			Assert.Equal("neg", Show(-5.0, "[>0]\"pos\";[<0]\"neg\""));
		}

		[Fact]
		public void MoreDecimalsThanADoubleHolds()
		{
			Assert.Equal("1.50000000000000000000", Show(1.5, "0.00000000000000000000"));
		}

		[Fact]
		public void Fraction()
		{
			Assert.Equal(" 1/2", Show(0.5, "# ?/?"));
		}

		[Fact]
		public void TextSection()
		{
			Assert.Equal("abc kg", Show("abc", "@\" kg\""));
		}

		[Fact]
		public void PercentTextPutWithConversionBecomesPercentage()
		{
			Cell cell = new Workbook().Worksheets[0].Cells["A1"];
			cell.PutValue("12.5%", true);
			Assert.Equal(0.125, (double)cell.Value, 12);
			Assert.Equal("12.50%", cell.StringValue);
		}

		[Fact]
		public void NumberTextBeyondADoubleStaysText()
		{
			Cell cell = new Workbook().Worksheets[0].Cells["A1"];
			cell.PutValue("1E+400", true);
			Assert.Equal("1E+400", cell.Value);
		}

		[Fact]
		public void IsoTextPutWithConversionBecomesDateSerial()
		{
			Cell cell = new Workbook().Worksheets[0].Cells["A1"];
			cell.PutValue("2023-03-15", true);
			Assert.Equal(CellValueType.IsDateTime, cell.Type);
			Assert.Equal(45000.0, CellsHelper.GetDoubleFromDateTime((DateTime)cell.Value, false));
		}

		[Fact]
		public void GermanCodeTranslatesAndBack()
		{
			CalculationOptions german = new CalculationOptions(new CultureInfo("de-DE"), false);
			string invariant = NameResolver.FormatWithCode("TT.MM.JJJJ", german, true);
			Assert.Equal("dd/MM/yyyy", invariant);
			Assert.Equal("TT.MM.JJJJ", NameResolver.FormatWithCode(invariant, german, false));
		}

		[Fact]
		public void SecondSectionShowsNegativesWithoutSign()
		{
			Assert.Equal("(5.00)", Show(-5.0, "0.00;(0.00)"));
		}

		[Fact]
		public void NegativeSerialDateShowsOverflowMarks()
		{
			Assert.Equal("########", Show(-1.0, "yyyy-mm-dd"));
		}

		[Fact]
		public void ScientificNotation()
		{
			Assert.Equal("-1.23E+05", Show(-123456.0, "0.00E+00"));
		}

		[Fact]
		public void TextThatIsNeitherNumberNorDateIsNotConverted()
		{
			Assert.Null(NameResolver.TryParseCellValue("1.2.3", EnUs()));
		}
	}
}

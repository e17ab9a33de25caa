using System.Globalization;
using App.Formatting;
using App.Formatting.Tokens;
using Xunit;

namespace Cells.Tests
{
	public class NumberFormatTests
	{
		private static CalculationOptions EnUs()
		{
			return new CalculationOptions(new CultureInfo("en-US"), false);
		}

		private static string Show(object value, string code)
		{
			return NameResolver.Format(value, code, EnUs()).StringValue;
		}

		[Fact]
		public void GroupedNumberWithTwoDecimals()
		{
			Assert.Equal("1,234.57", Show(1234.567, "#,##0.00"));
		}

		[Fact]
		public void BuiltinPercentFormat()
		{
			Assert.Equal("25.60%", EnUs().Format(10, 0.256).StringValue);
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
		public void Fraction()
		{
			Assert.Equal("1/2", Show(0.5, "# ?/?"));
		}

		[Fact]
		public void TextSection()
		{
			Assert.Equal("abc kg", Show("abc", "@\" kg\""));
		}

		[Fact]
		public void PercentTextBecomesNumber()
		{
			ParsedNumber parsed = NameResolver.TryParseCellValue("12.5%", EnUs());
			Assert.Equal(0.125, (double)parsed.Value, 12);
		}

		[Fact]
		public void IsoTextBecomesDateSerial()
		{
			ParsedNumber parsed = NameResolver.TryParseCellValue("2023-03-15", EnUs());
			Assert.Equal(45000.0, Aspose.Cells.CellsHelper.GetDoubleFromDateTime((System.DateTime)parsed.Value, false));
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

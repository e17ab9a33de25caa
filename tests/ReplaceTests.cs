using System.Globalization;
using System.Threading;
using Aspose.Cells;
using Xunit;

namespace Cells.Tests
{
	public class ReplaceTests
	{
		/// <summary>
		/// Sheet1: A1 "foo", B1 "foobar", C1 "FOO"; Sheet2: A1 "foo".
		/// </summary>
		private static Workbook MakeWorkbook()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("foo");
			cells["B1"].PutValue("foobar");
			cells["C1"].PutValue("FOO");
			workbook.Worksheets[workbook.Worksheets.Add()].Cells["A1"].PutValue("foo");
			return workbook;
		}

		[Fact]
		public void ReplaceChangesWholeCellMatchesInEverySheet()
		{
			Workbook workbook = MakeWorkbook();
			Assert.Equal(2, workbook.Replace("foo", "bar"));
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			Assert.Equal("bar", cells["A1"].StringValue);
			Assert.Equal("foobar", cells["B1"].StringValue);
			Assert.Equal("FOO", cells["C1"].StringValue);
			Assert.Equal("bar", workbook.Worksheets[1].Cells["A1"].StringValue);
		}

		[Fact]
		public void ReplaceOptionsAllowPartAndCaseInsensitiveMatches()
		{
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				Workbook workbook = MakeWorkbook();
				workbook.Worksheets[0].Cells["D1"].PutValue("a Foo and a fOO");
				ReplaceOptions options = new ReplaceOptions();
				options.MatchEntireCellContents = false;
				Assert.Equal(3, workbook.Replace("foo", "bar", options));
				Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
				Assert.Equal("barbar", cells["B1"].StringValue);
				Assert.Equal("FOO", cells["C1"].StringValue);

				options.CaseSensitive = false;
				options.MatchEntireCellContents = true;
				Assert.Equal(1, workbook.Replace("foo", "baz", options));
				Assert.Equal("baz", cells["C1"].StringValue);

				// Partly and without case: each match is replaced, the rest keeps its case.
				options.MatchEntireCellContents = false;
				Assert.Equal(1, workbook.Replace("FOO", "x", options));
				Assert.Equal("a x and a x", cells["D1"].StringValue);

				// Empty text to find changes no cell, with or without case.
				workbook.Replace("", "y", options);
				options.CaseSensitive = true;
				workbook.Replace("", "y", options);
				Assert.Equal("a x and a x", cells["D1"].StringValue);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}

		[Fact]
		public void ReplacingTextByANumberLeavesANumericCell()
		{
			Workbook workbook = MakeWorkbook();
			Assert.Equal(2, workbook.Replace("foo", 12.5));
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			Assert.Equal(CellValueType.IsNumeric, cell.Type);
			Assert.Equal(12.5, cell.Value);
			// The number overloads match whole text with its case, whatever the options.
			ReplaceOptions options = new ReplaceOptions();
			options.CaseSensitive = false;
			options.MatchEntireCellContents = false;
			Assert.Equal(0, workbook.Replace("foob", 1.0, options));
			Assert.Equal(1, workbook.Replace("FOO", 7));
			Assert.Equal(7, workbook.Worksheets[0].Cells["C1"].IntValue);
		}

		[Fact]
		public void ReplaceNumbersAndBooleans()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(3);
			cells["A2"].PutValue(3.7);
			cells["A3"].PutValue("3");
			cells["B1"].PutValue(true);
			cells["B2"].PutValue(false);
			// A number matches by its whole part; text "3" is no number.
			Assert.Equal(2, workbook.Replace(3, "three"));
			Assert.Equal("three", cells["A2"].StringValue);
			Assert.Equal(CellValueType.IsString, cells["A3"].Type);
			Assert.Equal(1, workbook.Replace(true, 1));
			Assert.Equal(CellValueType.IsNumeric, cells["B1"].Type);
			Assert.False(cells["B2"].BoolValue);
			Assert.Equal(1, workbook.Replace(false, null));
			Assert.Equal(CellValueType.IsNull, cells["B2"].Type);
		}
	}
}

using Aspose.Cells;
using Aspose.Cells.Drawing;
using Xunit;

namespace Cells.Tests
{
	public class ColumnWidthTests
	{
		[Fact]
		public void ShapeCornersStandOnColumnWidthsInPixels()
		{
			Worksheet sheet = new Workbook().Worksheets[0];
			// Column A is 10.1 characters: 70.7 pixels of 7-pixel digits round to 71, plus 5 of
			// padding; column B is hidden, so C starts at 76.
			sheet.Cells.SetColumnWidth(0, 10.1);
			sheet.Cells.Columns[1].IsHidden = true;
			Spinner spinner = sheet.Shapes.AddSpinner(0, 0, 2, 4, 20, 100);
			Assert.Equal(80, spinner.LeftToCorner);
			// 4 + 100 pixels from C's left edge: past C's 64 pixels, 40 into D.
			Assert.Equal(3, spinner.LowerRightColumn);
			Assert.Equal(40, spinner.Right);
			// A corner exactly on C's right edge stays in C with its whole width; so does one on
			// row 1's lower edge (20 pixels) in row 1.
			spinner.Width = 60;
			Assert.Equal(2, spinner.LowerRightColumn);
			Assert.Equal(64, spinner.Right);
			Assert.Equal(60, spinner.Width);
			Assert.Equal(0, spinner.LowerRightRow);
			Assert.Equal(20, spinner.Bottom);
		}

		[Fact]
		public void ShapeCornersStandOnRowHeightsInPixels()
		{
			Worksheet sheet = new Workbook().Worksheets[0];
			// Row 1 is 12.5 points: 250 twips are 16.67 pixels at 96 dpi, and the part pixel is
			// dropped; row 2 is hidden, so row 3 starts at 16.
			sheet.Cells.SetRowHeight(0, 12.5);
			sheet.Cells.Rows[1].IsHidden = true;
			Assert.Equal(16, sheet.Cells.GetRowHeightPixel(0));
			Spinner spinner = sheet.Shapes.AddSpinner(2, 3, 0, 0, 50, 20);
			Assert.Equal(19, spinner.TopToCorner);
			// 3 + 50 pixels from row 3's top: past rows 3 and 4 (20 pixels each), 13 into row 5.
			Assert.Equal(4, spinner.LowerRightRow);
			Assert.Equal(13, spinner.Bottom);
			Assert.Equal(50, spinner.Height);
		}
	}
}

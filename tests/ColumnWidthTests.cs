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
	}
}

using System;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using App.Drawing.Placement;
using Xunit;

namespace Cells.Tests
{
	public class ShapeTests
	{
		[Fact]
		public void CopiedSpinnerKeepsItsRangeValueAndSize()
		{
			Workbook workbook = new Workbook();
			ShapeCollection shapes = workbook.Worksheets[0].Shapes;
			Spinner spinner = shapes.AddSpinner(0, 10, 0, 20, 40, 16);
			spinner.Min = 0;
			spinner.Max = 10;
			spinner.CurrentValue = 5;
			Spinner copy = shapes.AddCopy(spinner, 0, 10, 0, 60);
			Assert.Equal(2, shapes.Count);
			Assert.Equal(0, copy.Min);
			Assert.Equal(10, copy.Max);
			Assert.Equal(5, copy.CurrentValue);
			Assert.Equal(16, copy.Width);
			Assert.Equal(40, copy.Height);
			Assert.Equal(60, copy.Left);
			Assert.Equal(10, copy.Top);
		}

		[Fact]
		public void SpinnerClampsItsValueAndRejectsAnInvertedRange()
		{
			Spinner spinner = new Workbook().Worksheets[0].Shapes.AddSpinner(0, 0, 0, 0, 40, 16);
			spinner.Max = 10;
			spinner.CurrentValue = 25;
			Assert.Equal(10, spinner.CurrentValue);
			spinner.CurrentValue = 3;
			spinner.Min = 8;
			Assert.Equal(8, spinner.CurrentValue);
			Assert.Throws<ArgumentException>(() => spinner.Max = 7);
			Assert.Equal(10, spinner.Max);
		}

		[Fact]
		public void SpinnerAnchoredInALaterCellStandsPastTheCellsBefore()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			Spinner spinner = sheet.Shapes.AddSpinner(2, 3, 0, 4, 40, 16);
			Assert.Equal(4, spinner.Left);
			Assert.Equal(sheet.Cells.GetRowHeightPixel(0) + sheet.Cells.GetRowHeightPixel(1) + 3, spinner.Top);
			Assert.True(spinner.Top > 3);
		}

		[Fact]
		public void AnchorRoundsExactPlacesToPixels()
		{
			Spinner spinner = new Workbook().Worksheets[0].Shapes.AddSpinner(0, 0, 0, 0, 40, 16);
			ShapeAnchor anchor = new ShapeAnchor(new ShapeContainer(spinner));
			anchor.LeftExact = 2.5;
			Assert.Equal(3, anchor.Left);
			anchor.SetBottomExact(-2.7);
			Assert.Equal(-2, anchor.Bottom);
			anchor.SetRightExact(7.49);
			Assert.Equal(7, anchor.Right);
		}
	}
}

using System.Drawing;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Xunit;

namespace Cells.Tests
{
	public class ConditionalFormattingTests
	{
		/// <summary>
		/// A sheet with 1, 2, 3 in A1:A3 and one rule set over A1:A3 holding a rule of the type.
		/// </summary>
		private static FormatCondition MakeRule(out Worksheet sheet, FormatConditionType type)
		{
			Workbook workbook = new Workbook();
			sheet = workbook.Worksheets[0];
			for (int i = 0; i < 3; i++)
			{
				sheet.Cells[i, 0].PutValue(i + 1);
			}
			FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
			conditions.AddArea(new CellArea { StartRow = 0, EndRow = 2, StartColumn = 0, EndColumn = 0 });
			return conditions[conditions.AddCondition(type)];
		}

		[Fact]
		public void CellValueRuleStylesTheCellsBetweenItsOperands()
		{
			Worksheet sheet;
			FormatCondition rule = MakeRule(out sheet, FormatConditionType.CellValue);
			rule.Operator = OperatorType.Between;
			rule.Formula1 = "2";
			rule.Formula2 = "10";
			rule.Style.Pattern = BackgroundType.Solid;
			rule.Style.ForegroundColor = Color.Yellow;

			Assert.Null(sheet.Cells["A1"].GetConditionalFormattingResult());
			foreach (string name in new string[] { "A2", "A3" })
			{
				ConditionalFormattingResult result = sheet.Cells[name].GetConditionalFormattingResult();
				Assert.Equal(BackgroundType.Solid, result.ConditionalStyle.Pattern);
				Assert.Equal(Color.Yellow.ToArgb(), result.ConditionalStyle.ForegroundColor.ToArgb());
			}
			// A cell outside the rule's areas gets nothing.
			sheet.Cells["B2"].PutValue(5);
			Assert.Null(sheet.Cells["B2"].GetConditionalFormattingResult());
		}

		[Theory]
		[InlineData(OperatorType.Between, "=3", "1", new bool[] { true, true, true })]
		[InlineData(OperatorType.NotBetween, "2", "3", new bool[] { true, false, false })]
		[InlineData(OperatorType.GreaterThan, "2", null, new bool[] { false, false, true })]
		[InlineData(OperatorType.LessOrEqual, "2", null, new bool[] { true, true, false })]
		[InlineData(OperatorType.NotEqual, "2", null, new bool[] { true, false, true })]
		[InlineData(OperatorType.Equal, "\"2\"", null, new bool[] { false, false, false })]
		public void CellValueRuleComparesWithConstantOperands(OperatorType op, string formula1, string formula2, bool[] expected)
		{
			Worksheet sheet;
			FormatCondition rule = MakeRule(out sheet, FormatConditionType.CellValue);
			rule.Operator = op;
			rule.Formula1 = formula1;
			rule.Formula2 = formula2;
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(expected[i], sheet.Cells[i, 0].GetConditionalFormattingResult() != null);
			}
		}

		[Fact]
		public void CellValueRuleComparesWithTheCellsItsOperandReferences()
		{
			Worksheet sheet;
			FormatCondition rule = MakeRule(out sheet, FormatConditionType.CellValue);
			// B1:B3 = 1, 5, =1+2: "=B1" is read from each row's own B cell, a formula calculated.
			sheet.Cells["B1"].PutValue(1);
			sheet.Cells["B2"].PutValue(5);
			sheet.Cells["B3"].Formula = "=1+2";
			rule.Operator = OperatorType.Equal;
			rule.Formula1 = "=B1";
			Assert.NotNull(sheet.Cells["A1"].GetConditionalFormattingResult());
			Assert.Null(sheet.Cells["A2"].GetConditionalFormattingResult());
			Assert.NotNull(sheet.Cells["A3"].GetConditionalFormattingResult());
			// "$B$2 - 3" is the same cell for every row: only A2 and A3 are at least 2.
			rule.Operator = OperatorType.GreaterOrEqual;
			rule.Formula1 = "=$B$2-3";
			Assert.Null(sheet.Cells["A1"].GetConditionalFormattingResult());
			Assert.NotNull(sheet.Cells["A2"].GetConditionalFormattingResult());
			Assert.NotNull(sheet.Cells["A3"].GetConditionalFormattingResult());
		}

		[Fact]
		public void ExpressionRuleChecksEachCellWithItsOwnRow()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			// A2:A6 = 1..5, B2:B6 = 3, 3, 3, 1, 9; the rule over A2:A6 holds where A > B and the
			// A value is below the limit in $D$1.
			int[] b = { 3, 3, 3, 1, 9 };
			for (int i = 0; i < 5; i++)
			{
				sheet.Cells[i + 1, 0].PutValue(i + 1);
				sheet.Cells[i + 1, 1].PutValue(b[i]);
			}
			sheet.Cells["D1"].PutValue(10);
			FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
			conditions.AddArea(new CellArea { StartRow = 1, EndRow = 5, StartColumn = 0, EndColumn = 0 });
			FormatCondition rule = conditions[conditions.AddCondition(FormatConditionType.Expression)];
			rule.Formula1 = "=AND(A2>B2,A2<$D$1)";
			rule.Style.Pattern = BackgroundType.Solid;
			rule.Style.ForegroundColor = Color.Red;

			bool[] expected = { false, false, false, true, false };
			for (int i = 0; i < 5; i++)
			{
				ConditionalFormattingResult result = sheet.Cells[i + 1, 0].GetConditionalFormattingResult();
				Assert.Equal(expected[i], result != null);
			}
			Assert.Equal(Color.Red.ToArgb(), sheet.Cells["A5"].GetConditionalFormattingResult().ConditionalStyle.ForegroundColor.ToArgb());
			// A number holds when it is not 0; the limit moves for every row at once.
			sheet.Cells["D1"].PutValue(4);
			Assert.Null(sheet.Cells["A5"].GetConditionalFormattingResult());
			rule.Formula1 = "=A2-B2";
			Assert.Null(sheet.Cells["A4"].GetConditionalFormattingResult());
			Assert.NotNull(sheet.Cells["A2"].GetConditionalFormattingResult());
		}

		[Fact]
		public void CellValueRuleComparesTextWithoutCaseAndBlankAsZero()
		{
			Worksheet sheet;
			FormatCondition rule = MakeRule(out sheet, FormatConditionType.CellValue);
			sheet.Cells["A1"].PutValue("Done");
			sheet.Cells["A2"].PutValue((string)null);
			rule.Operator = OperatorType.Equal;
			rule.Formula1 = "\"done\"";
			Assert.NotNull(sheet.Cells["A1"].GetConditionalFormattingResult());
			Assert.Null(sheet.Cells["A2"].GetConditionalFormattingResult());
			rule.Formula1 = "0";
			Assert.Null(sheet.Cells["A1"].GetConditionalFormattingResult());
			Assert.NotNull(sheet.Cells["A2"].GetConditionalFormattingResult());
		}

		[Fact]
		public void CellValueRuleRanksTextAboveNumbers()
		{
			Worksheet sheet;
			FormatCondition rule = MakeRule(out sheet, FormatConditionType.CellValue);
			sheet.Cells["A1"].PutValue("x");
			rule.Operator = OperatorType.GreaterThan;
			rule.Formula1 = "2";
			Assert.NotNull(sheet.Cells["A1"].GetConditionalFormattingResult());
			Assert.Null(sheet.Cells["A2"].GetConditionalFormattingResult());
		}

		[Fact]
		public void ColorScaleBlendsBetweenItsThresholdColours()
		{
			Worksheet sheet;
			ColorScale scale = MakeRule(out sheet, FormatConditionType.ColorScale).ColorScale;
			scale.MinColor = Color.Red;
			scale.MidColor = Color.Yellow;
			scale.MaxColor = Color.Green;
			Assert.Equal(FormatConditionValueType.Percentile, scale.MidCfvo.Type);

			Assert.Equal(Color.Red.ToArgb(), sheet.Cells["A1"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
			Assert.Equal(Color.Yellow.ToArgb(), sheet.Cells["A2"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
			Assert.Equal(Color.Green.ToArgb(), sheet.Cells["A3"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
			Assert.Same(scale, sheet.Cells["A2"].GetConditionalFormattingResult().ConditionalFormattingColorScale);

			// Two colours: A2 lies half way from red (255, 0, 0) to green (0, 128, 0).
			scale.Is3ColorScale = false;
			Assert.Equal(Color.FromArgb(128, 64, 0).ToArgb(), sheet.Cells["A2"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
			// 2.5 is three quarters of the way.
			sheet.Cells["A2"].PutValue(2.5);
			Assert.Equal(Color.FromArgb(64, 96, 0).ToArgb(), sheet.Cells["A2"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
		}

		[Fact]
		public void ColorScaleThresholdsTakePercentilesPercentsAndNumbers()
		{
			Worksheet sheet;
			ColorScale scale = MakeRule(out sheet, FormatConditionType.ColorScale).ColorScale;
			sheet.Cells["A3"].PutValue(5);
			scale.MinColor = Color.Black;
			scale.MidColor = Color.FromArgb(100, 100, 100);
			scale.MaxColor = Color.White;
			// Values 1, 2, 5: the 75th percentile is 2 + 0.5 * 3 = 3.5, so 2 is 1/2.5 of the way
			// from 1 to 3.5: grey 40.
			scale.MidCfvo.Type = FormatConditionValueType.Percentile;
			scale.MidCfvo.Value = "75";
			Assert.Equal(Color.FromArgb(40, 40, 40).ToArgb(), sheet.Cells["A2"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
			// 50 percent of the span 1..5 is 3: 2 is half way from 1.
			scale.MidCfvo.Type = FormatConditionValueType.Percent;
			scale.MidCfvo.Value = "50";
			Assert.Equal(Color.FromArgb(50, 50, 50).ToArgb(), sheet.Cells["A2"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
			// A number threshold of 1.5: 2 lies on the upper part, 0.5 / 3.5 of the way to white.
			scale.MidCfvo.Type = FormatConditionValueType.Number;
			scale.MidCfvo.Value = 1.5;
			Assert.Equal(Color.FromArgb(122, 122, 122).ToArgb(), sheet.Cells["A2"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
			// A formula threshold is calculated: $B$1 / 2 is 1.5 again.
			sheet.Cells["B1"].PutValue(3);
			scale.MidCfvo.Type = FormatConditionValueType.Formula;
			scale.MidCfvo.Value = "=$B$1/2";
			Assert.Equal(Color.FromArgb(122, 122, 122).ToArgb(), sheet.Cells["A2"].GetConditionalFormattingResult().ColorScaleResult.ToArgb());
		}

		[Fact]
		public void IconSetGivesTheHighestValueTheTopIcon()
		{
			Worksheet sheet;
			IconSet iconSet = MakeRule(out sheet, FormatConditionType.IconSet).IconSet;
			iconSet.Type = IconSetType.Arrows3;

			ConditionalFormattingIcon top = sheet.Cells["A3"].GetConditionalFormattingResult().ConditionalFormattingIcon;
			Assert.Equal(IconSetType.Arrows3, top.Type);
			Assert.Equal(0, top.Index);
			byte[] png = top.ImageData;
			Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, new byte[] { png[0], png[1], png[2], png[3] });
			using (Bitmap image = new Bitmap(new MemoryStream(png)))
			{
				Assert.Equal(new Size(16, 16), image.Size);
				// The top arrow is green.
				Color middle = image.GetPixel(8, 8);
				Assert.True(middle.G > 100 && middle.R < 50, middle.ToString());
			}
			Assert.Equal(1, sheet.Cells["A2"].GetConditionalFormattingResult().ConditionalFormattingIcon.Index);
			ConditionalFormattingIcon bottom = sheet.Cells["A1"].GetConditionalFormattingResult().ConditionalFormattingIcon;
			Assert.Equal(2, bottom.Index);
			using (Bitmap image = new Bitmap(new MemoryStream(bottom.ImageData)))
			{
				Color middle = image.GetPixel(8, 8);
				Assert.True(middle.R > 150 && middle.G < 100, middle.ToString());
			}
		}

		[Fact]
		public void IconSetThresholdsAndReverse()
		{
			Worksheet sheet;
			IconSet iconSet = MakeRule(out sheet, FormatConditionType.IconSet).IconSet;
			iconSet.Type = IconSetType.Arrows4;
			Assert.Equal(4, iconSet.Cfvos.Count);
			// Percents 25, 50, 75 of 1..3 are 1.5, 2, 2.5: A2 reaches the second threshold.
			Assert.Equal(3 - 2, sheet.Cells["A2"].GetConditionalFormattingResult().ConditionalFormattingIcon.Index);
			// Must exceed 2 now.
			iconSet.Cfvos[2].IsGTE = false;
			Assert.Equal(3 - 1, sheet.Cells["A2"].GetConditionalFormattingResult().ConditionalFormattingIcon.Index);
			iconSet.Reverse = true;
			Assert.Equal(1, sheet.Cells["A2"].GetConditionalFormattingResult().ConditionalFormattingIcon.Index);
		}

		[Fact]
		public void DataBarReportsTheBarLengthTheRuleComputes()
		{
			Worksheet sheet;
			DataBar bar = MakeRule(out sheet, FormatConditionType.DataBar).DataBar;
			bar.Color = Color.Blue;
			ConditionalFormattingResult result = sheet.Cells["A2"].GetConditionalFormattingResult();
			Assert.Same(bar, result.ConditionalFormattingDataBar);
			// Thresholds 0 (automatic) and 3: 2 gives 10% + 2/3 of 80% = 63.3% of the cell width.
			using (Bitmap image = new Bitmap(new MemoryStream(bar.ToImage(sheet.Cells["A2"], new ImageOrPrintOptions()))))
			{
				int width = sheet.Cells.GetColumnWidthPixel(0);
				Assert.Equal(width, image.Width);
				int end = (int)System.Math.Round(width * (0.1 + 2.0 / 3 * 0.8));
				Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(end - 1, image.Height / 2).ToArgb());
				Assert.Equal(0, image.GetPixel(end + 1, image.Height / 2).A);
			}
			// The shortest bar is MinLength at the lower threshold.
			bar.MinCfvo.Type = FormatConditionValueType.Min;
			bar.MinLength = 0;
			bar.MaxLength = 100;
			using (Bitmap image = new Bitmap(new MemoryStream(bar.ToImage(sheet.Cells["A2"], null))))
			{
				int end = image.Width / 2;
				Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(end - 1, image.Height / 2).ToArgb());
				Assert.Equal(0, image.GetPixel(end + 1, image.Height / 2).A);
			}
		}
	}
}

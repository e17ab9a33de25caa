using System;
using System.Drawing;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Rendering;

namespace Example
{
	public static class ConditionalFormattingJob
	{
		/// <summary>
		/// Puts 1, 2, 3 into A1:A3 with a cell-value rule, a colour scale, an icon set and a data
		/// bar over them, prints what each cell gets, writes A3's icon and A2's bar as PNG files and
		/// saves the workbook as an Excel 97-2003 file.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			for (int i = 0; i < 3; i++)
			{
				sheet.Cells[i, 0].PutValue(i + 1);
			}
			FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
			conditions.AddArea(new CellArea { StartRow = 0, EndRow = 2, StartColumn = 0, EndColumn = 0 });
			FormatCondition rule = conditions[conditions.AddCondition(FormatConditionType.CellValue, OperatorType.Between, "2", "10")];
			rule.Style.Pattern = BackgroundType.Solid;
			rule.Style.ForegroundColor = Color.Yellow;
			conditions.AddCondition(FormatConditionType.ColorScale);
			conditions[conditions.AddCondition(FormatConditionType.IconSet)].IconSet.Type = IconSetType.Arrows3;
			DataBar bar = conditions[conditions.AddCondition(FormatConditionType.DataBar)].DataBar;
			for (int i = 0; i < 3; i++)
			{
				Cell cell = sheet.Cells[i, 0];
				ConditionalFormattingResult result = cell.GetConditionalFormattingResult();
				Console.WriteLine("Conditional formatting: " + cell.Name + " = " + cell.StringValue
					+ ", style " + (result.ConditionalStyle == null ? "none" : result.ConditionalStyle.ForegroundColor.Name)
					+ ", colour scale " + result.ColorScaleResult.Name
					+ ", icon " + result.ConditionalFormattingIcon.Type + " #" + result.ConditionalFormattingIcon.Index);
			}
			File.WriteAllBytes(Path.Combine(outputFolder, "conditional-icon-A3.png"), sheet.Cells["A3"].GetConditionalFormattingResult().ConditionalFormattingIcon.ImageData);
			File.WriteAllBytes(Path.Combine(outputFolder, "conditional-databar-A2.png"), bar.ToImage(sheet.Cells["A2"], new ImageOrPrintOptions()));
			// The cell value rule goes into the Excel 97-2003 file; the other kinds have no record there.
			workbook.Save(Path.Combine(outputFolder, "conditional.xls"), SaveFormat.Excel97To2003);
			Console.WriteLine("Conditional formatting: saved conditional.xls");
		}
	}
}

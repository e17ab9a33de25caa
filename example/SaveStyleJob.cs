using System;
using System.Drawing;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class SaveStyleJob
	{
		/// <summary>
		/// Gives A1 (1.23456) the number format "0.000" and B1 a bold font on a red fill, then saves
		/// the workbook as xlsx and xlsb with those styles.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1.23456);
			Style style = cells["A1"].GetStyle();
			style.Custom = "0.000";
			cells["A1"].SetStyle(style);
			cells["B1"].PutValue("bold");
			style = cells["B1"].GetStyle();
			style.Font.IsBold = true;
			style.Pattern = BackgroundType.Solid;
			style.ForegroundColor = Color.Red;
			cells["B1"].SetStyle(style);
			foreach (SaveFormat format in new SaveFormat[] { SaveFormat.Xlsx, SaveFormat.Xlsb })
			{
				string path = Path.Combine(outputFolder, "styled." + format.ToString().ToLowerInvariant());
				workbook.Save(path, format);
				Console.WriteLine("SaveStyle: saved " + Path.GetFileName(path) + " with A1 shown as " + cells["A1"].StringValue + ", B1 bold: " + cells["B1"].GetStyle().Font.IsBold);
			}
		}
	}
}

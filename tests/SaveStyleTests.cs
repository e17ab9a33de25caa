using System.Drawing;
using System.IO;
using System.IO.Compression;
using Aspose.Cells;
using Xunit;

namespace Cells.Tests
{
	/// <summary>
	/// The xlsx and xlsb writers give each cell the style it was set, read back by LibreOffice;
	/// before they write, the save filter drops styles no cell uses.
	/// </summary>
	public class SaveStyleTests
	{
		private static Workbook MakeStyled()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1.23456);
			Style style = cells["A1"].GetStyle();
			style.Custom = "0.000";
			style.HorizontalAlignment = TextAlignmentType.Center;
			style.IsTextWrapped = true;
			cells["A1"].SetStyle(style);
			cells["B1"].PutValue("bold");
			style = cells["B1"].GetStyle();
			style.Font.IsBold = true;
			style.Font.Underline = FontUnderlineType.Single;
			style.Pattern = BackgroundType.Solid;
			style.ForegroundColor = Color.FromArgb(255, 0, 0);
			cells["B1"].SetStyle(style);
			return workbook;
		}

		/// <summary>
		/// Saves the workbook in the format, has LibreOffice convert it to csv (as shown) and to
		/// xlsx, and returns the csv and the xlsx's styles part.
		/// </summary>
		private static string[] SaveAndRead(Workbook workbook, SaveFormat format, string extension)
		{
			string[] result = null;
			LibreOffice.InTempFolder(delegate(string folder)
			{
				string path = Path.Combine(folder, "styled." + extension);
				workbook.Save(path, format);
				// The ninth option of the csv filter writes the cells as they are shown.
				LibreOffice.Convert(path, folder, "csv:\"Text - txt - csv (StarCalc)\":44,34,76,1,,0,false,true,true");
				string csv = File.ReadAllText(Path.Combine(folder, "styled.csv")).Trim();
				string copy = Path.Combine(folder, "copy");
				Directory.CreateDirectory(copy);
				result = new string[] { csv, LibreOffice.ReadXlsxParts(path, copy, "xl/styles.xml")[0] };
			});
			return result;
		}

		[Theory]
		[InlineData(SaveFormat.Xlsx, "xlsx")]
		[InlineData(SaveFormat.Xlsb, "xlsb")]
		public void CellsKeepTheirStyles(SaveFormat format, string extension)
		{
			string[] result = SaveAndRead(MakeStyled(), format, extension);
			Assert.Equal("1.235,bold", result[0]);
			Assert.Contains("formatCode=\"0.000\"", result[1]);
			Assert.Contains("<b val=\"true\"/>", result[1]);
			Assert.Contains("<u val=\"single\"/>", result[1]);
			Assert.Contains("rgb=\"FFFF0000\"", result[1]);
			Assert.Contains("<alignment horizontal=\"center\" vertical=\"bottom\" textRotation=\"0\" wrapText=\"true\"", result[1]);
		}

		/// <summary>
		/// A removed sheet leaves its style unused and a number put over a text leaves its entry
		/// unused: the saved style table and shared strings drop them and the remaining cell takes
		/// the moved entries' indexes.
		/// </summary>
		[Fact]
		public void UnusedStylesAndStringsAreDropped()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add();
			Cell gone = workbook.Worksheets[1].Cells["A1"];
			Style style = gone.GetStyle();
			style.Font.IsItalic = true;
			gone.SetStyle(style);
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("gone");
			cells["B1"].PutValue("kept");
			cells["A1"].PutValue(5);
			style = cells["B1"].GetStyle();
			style.Custom = "0.000";
			cells["B1"].SetStyle(style);
			workbook.Worksheets.RemoveAt(1);
			MemoryStream stream = new MemoryStream();
			workbook.Save(stream, SaveFormat.Xlsx);
			using (ZipArchive archive = new ZipArchive(new MemoryStream(stream.ToArray())))
			{
				string styles = new StreamReader(archive.GetEntry("xl/styles.xml").Open()).ReadToEnd();
				string strings = new StreamReader(archive.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
				string sheet = new StreamReader(archive.GetEntry("xl/worksheets/sheet1.xml").Open()).ReadToEnd();
				Assert.Contains("<cellXfs count=\"17\">", styles);
				Assert.Contains("<xf numFmtId=\"164\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\" /></cellXfs>", styles);
				Assert.Contains("<c r=\"B1\" s=\"16\" t=\"s\"><v>0</v></c>", sheet);
				Assert.Contains("uniqueCount=\"1\"><si><t>kept</t></si></sst>", strings);
			}
			Assert.Equal("kept", cells["B1"].StringValue);
		}
	}
}

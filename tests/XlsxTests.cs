using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.ExternalConnections;
using Xunit;

namespace Cells.Tests
{
	public class XlsxTests
	{
		private const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

		private static Workbook ABA()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("a");
			cells["A2"].PutValue("b");
			cells["A3"].PutValue("a");
			cells["A4"].Formula = "=LEN(A1)";
			return workbook;
		}

		private static MemoryStream Save(Workbook workbook)
		{
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Xlsx);
			output.Position = 0;
			return output;
		}

		private static string Part(Stream package, string name)
		{
			package.Position = 0;
			using (ZipArchive archive = new ZipArchive(package, ZipArchiveMode.Read, true))
			{
				ZipArchiveEntry entry = archive.GetEntry(name);
				if (entry == null)
				{
					return null;
				}
				using (StreamReader reader = new StreamReader(entry.Open()))
				{
					return reader.ReadToEnd();
				}
			}
		}

		private static MemoryStream WithConnections(string connections)
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry("[Content_Types].xml").Open()))
				{
					writer.Write("<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/></Types>");
				}
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry("xl/connections.xml").Open()))
				{
					writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><connections xmlns=\"" + Main + "\">" + connections + "</connections>");
				}
			}
			stream.Position = 0;
			return stream;
		}

		[Fact]
		public void SavedXlsxHoldsSharedStringsAndTheFormula()
		{
			MemoryStream output = Save(ABA());
			string sst = Part(output, "xl/sharedStrings.xml");
			Assert.Contains("<sst xmlns=\"" + Main + "\" count=\"3\" uniqueCount=\"2\">", sst);
			Assert.Contains("<si><t>a</t></si><si><t>b</t></si></sst>", sst);
			string sheet = Part(output, "xl/worksheets/sheet1.xml");
			Assert.Contains("<c r=\"A3\" t=\"s\"><v>0</v></c>", sheet);
			Assert.Contains("<c r=\"A4\"><f>LEN(A1)</f></c>", sheet);
			output.Position = 0;
			Assert.Equal(FileFormatType.Xlsx, FileFormatUtil.DetectFileFormat(output).FileFormatType);
		}

		[Fact]
		public void LibreOfficeReadsTheSavedCells()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				string path = Path.Combine(folder, "cells.xlsx");
				ABA().Save(path, SaveFormat.Xlsx);
				LibreOffice.Convert(path, folder, "csv");
				Assert.Equal(new string[] { "a", "b", "a", "1" }, File.ReadAllText(Path.Combine(folder, "cells.csv")).Trim().Split('\n'));
			});
		}

		[Fact]
		public void StringsReleasedByCellsLeaveNoGapInTheTable()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("x");
			cells["A2"].PutValue("y");
			cells["A1"].PutValue(5);
			MemoryStream output = Save(workbook);
			Assert.Contains("count=\"1\" uniqueCount=\"1\"><si><t>y</t></si></sst>", Part(output, "xl/sharedStrings.xml"));
			string sheet = Part(output, "xl/worksheets/sheet1.xml");
			Assert.Contains("<c r=\"A1\"><v>5</v></c>", sheet);
			Assert.Contains("<c r=\"A2\" t=\"s\"><v>0</v></c>", sheet);
		}

		[Fact]
		public void ValuesTakeTheirCellTypesAndSpacesArePreserved()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(true);
			cells["B1"].PutValue(2.5);
			cells["C1"].PutValue(new DateTime(1900, 1, 2));
			cells["D1"].PutValue(" a");
			MemoryStream output = Save(workbook);
			string sheet = Part(output, "xl/worksheets/sheet1.xml");
			Assert.Contains("<c r=\"A1\" t=\"b\"><v>1</v></c>", sheet);
			Assert.Contains("<c r=\"B1\"><v>2.5</v></c>", sheet);
			Assert.Contains("<c r=\"C1\" s=\"16\"><v>2</v></c>", sheet);
			Assert.Contains("<xf numFmtId=\"14\"", Part(output, "xl/styles.xml"));
			Assert.Contains("<si><t xml:space=\"preserve\"> a</t></si>", Part(output, "xl/sharedStrings.xml"));
		}

		[Fact]
		public void FormattedCharactersAreWrittenAsRuns()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("ab");
			cells["A1"].Characters(0, 1).Font.IsBold = true;
			MemoryStream output = Save(workbook);
			string sst = Part(output, "xl/sharedStrings.xml");
			Assert.Contains("uniqueCount=\"1\"><si><r><rPr><b /><sz val=\"11\" /><rFont val=\"Calibri\" /></rPr><t>a</t></r><r><rPr><sz val=\"11\" /><rFont val=\"Calibri\" /></rPr><t>b</t></r></si></sst>", sst);
			Assert.Contains("<c r=\"A1\" t=\"s\"><v>0</v></c>", Part(output, "xl/worksheets/sheet1.xml"));
		}

		[Fact]
		public void DatabaseConnectionIsReadAndWrittenBack()
		{
			Workbook workbook = new Workbook(WithConnections("<connection id=\"1\" name=\"Q1\" type=\"1\" refreshedVersion=\"3\"><dbPr connection=\"DSN=x\" command=\"SELECT 1\" commandType=\"2\"/></connection>"));
			DBConnection connection = Assert.IsType<DBConnection>(workbook.DataConnections[0]);
			Assert.Equal("Q1", connection.Name);
			Assert.Equal("SELECT 1", connection.Command);
			Assert.Equal(OLEDBCommandType.SqlStatement, connection.CommandType);
			Assert.Equal(ConnectionDataSourceType.ODBCBasedSource, connection.Type);
			MemoryStream output = Save(workbook);
			Assert.Contains("<connection id=\"1\" name=\"Q1\" type=\"1\" refreshedVersion=\"3\"><dbPr connection=\"DSN=x\" command=\"SELECT 1\" commandType=\"2\" /></connection>", Part(output, "xl/connections.xml"));
			Assert.Contains("/xl/connections.xml", Part(output, "[Content_Types].xml"));
			Assert.Contains("Target=\"connections.xml\"", Part(output, "xl/_rels/workbook.xml.rels"));
		}

		[Fact]
		public void ConnectionParametersAndOtherKindsComeBack()
		{
			string text = "<connection id=\"2\" name=\"T\" type=\"6\" refreshedVersion=\"3\"><textPr prompt=\"0\" sourceFile=\"a.txt\"/></connection>";
			Workbook workbook = new Workbook(WithConnections(
				"<connection id=\"1\" name=\"P\" type=\"1\" refreshedVersion=\"3\" credentials=\"none\"><dbPr connection=\"c\" command=\"q\" commandType=\"3\"/>"
				+ "<parameters count=\"1\"><parameter name=\"n\" sqlType=\"4\" parameterType=\"value\" integer=\"7\"/></parameters></connection>" + text
				+ "<connection id=\"3\" name=\"G\" type=\"4\" refreshedVersion=\"3\"/>"));
			ExternalConnectionCollection connections = workbook.DataConnections;
			Assert.Equal(3, connections.Count);
			DBConnection db = (DBConnection)connections[0];
			Assert.Equal(OLEDBCommandType.TableName, db.CommandType);
			Assert.Equal(CredentialsMethodType.None, db.Credentials);
			ConnectionParameter parameter = db.Parameters[0];
			Assert.Equal(ConnectionParameterType.Value, parameter.Type);
			Assert.Equal(SqlDataType.SqlInteger, parameter.SqlType);
			Assert.Equal(7, parameter.Value);
			Assert.Equal(ConnectionDataSourceType.TextBasedSource, connections[1].Type);
			Assert.Equal("G", connections[2].Name);
			string part = Part(Save(workbook), "xl/connections.xml");
			Assert.Contains("credentials=\"none\"><dbPr connection=\"c\" command=\"q\" commandType=\"3\" /><parameters count=\"1\"><parameter name=\"n\" sqlType=\"4\" parameterType=\"value\" integer=\"7\" /></parameters></connection>", part);
			Assert.Contains("<textPr prompt=\"0\" sourceFile=\"a.txt\" />", part);
			Assert.Contains("name=\"G\"", part);
		}
	}
}

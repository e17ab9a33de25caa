using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using App.Formatting.Tokens;
using App.Layout;
using Aspose.Cells;
using Aspose.Cells.ExternalConnections;
using Markup;

namespace App.Records
{
	/// <summary>
	/// Writes a workbook as an Office Open XML package over System.IO.Compression: content types,
	/// relationships, the workbook part, styles, one part per sheet with its cells and formulas,
	/// the shared strings, and the connections part when the workbook has data connections.
	/// Formulas are written without values and the workbook asks to be calculated on load; the
	/// save options change nothing in what is written.
	/// </summary>
	internal class XlsxPackageWriter
	{
		private const string RelationshipNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

		private const string PackageRelationshipNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";

		private const string ContentTypeNamespace = "http://schemas.openxmlformats.org/package/2006/content-types";

		private const string SpreadsheetContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.";

		private Workbook workbook;

		private Stream stream;

		private FileFormatType fileFormatType;

		private PackageWriteContext package;

		private OoxmlSaveOptions saveOptions;

		internal XlsxPackageWriter(Workbook workbook, Stream stream, FileFormatType fileFormatType, OoxmlSaveOptions saveOptions)
		{
			this.workbook = workbook;
			this.stream = stream;
			this.fileFormatType = fileFormatType;
			this.package = new PackageWriteContext(workbook);
			this.saveOptions = saveOptions;
		}

		internal void Write()
		{
			PackRichText();
			CellWriting.WorksheetSaveFilter filter = new CellWriting.WorksheetSaveFilter(this.workbook, this.saveOptions);
			filter.BuildFlagMap();
			if (filter.Renumbers)
			{
				ReloadCells(this.workbook);
			}
			WorksheetCollection sheets = this.workbook.Worksheets;
			bool connections = this.workbook.DataConnections.Count > 0;
			// The archive is made in memory, so a stream that cannot seek takes it whole.
			MemoryStream buffer = new MemoryStream();
			using (ZipArchive archive = new ZipArchive(buffer, ZipArchiveMode.Create, true))
			{
				WritePart(archive, "[Content_Types].xml", delegate(XmlWriter writer)
				{
					WriteContentTypes(writer, sheets.Count, connections);
				});
				WritePart(archive, "_rels/.rels", delegate(XmlWriter writer)
				{
					WriteRelationships(writer, new string[] { "officeDocument", "xl/workbook.xml" }, false);
				});
				WritePart(archive, "xl/workbook.xml", WriteWorkbook);
				ArrayList relationships = new ArrayList();
				for (int i = 0; i < sheets.Count; i++)
				{
					relationships.Add("worksheet");
					relationships.Add("worksheets/sheet" + (i + 1) + ".xml");
				}
				relationships.Add("styles");
				relationships.Add("styles.xml");
				relationships.Add("sharedStrings");
				relationships.Add("sharedStrings.xml");
				if (connections)
				{
					relationships.Add("connections");
					relationships.Add("connections.xml");
				}
				WritePart(archive, "xl/_rels/workbook.xml.rels", delegate(XmlWriter writer)
				{
					WriteRelationships(writer, (string[])relationships.ToArray(typeof(string)), false);
				});
				StylesPartWriter styles = new StylesPartWriter(this.package);
				WritePart(archive, "xl/styles.xml", styles.Write);
				for (int i = 0; i < sheets.Count; i++)
				{
					Worksheet sheet = sheets[i];
					WritePart(archive, "xl/worksheets/sheet" + (i + 1) + ".xml", delegate(XmlWriter writer)
					{
						WriteSheet(writer, sheet);
					});
				}
				WritePart(archive, "xl/sharedStrings.xml", new SharedStringTableWriter(this.package, styles).Write);
				if (connections)
				{
					WritePart(archive, "xl/connections.xml", WriteConnections);
				}
			}
			buffer.WriteTo(this.stream);
		}

		internal delegate void PartWriter(XmlWriter writer);

		internal static void WritePart(ZipArchive archive, string name, PartWriter write)
		{
			using (Stream entry = archive.CreateEntry(name).Open())
			{
				XmlWriter writer = new XmlWriter(entry, new UTF8Encoding(false));
				write(writer);
				writer.Flush();
			}
		}

		/// <summary>
		/// Gives each formatted cell text the format runs of its character settings (start, font
		/// index) and a place in the shared-string table, where the sheet parts refer to it.
		/// </summary>
		private void PackRichText()
		{
			WorksheetCollection sheets = this.workbook.Worksheets;
			SharedStringTable table = sheets.sharedStrings;
			for (int i = 0; i < sheets.Count; i++)
			{
				foreach (Cell cell in sheets[i].Cells.EnumerateCells())
				{
					RichTextString rich = cell.cellValue.Value as RichTextString;
					if (cell.cellValue.Type != CellValueType2.String || rich == null || rich.GetCharacterList() == null || rich.GetCharacterList().Count == 0)
					{
						continue;
					}
					ArrayList characters = rich.GetCharacterList();
					byte[] runs = new byte[characters.Count * 4];
					for (int j = 0; j < characters.Count; j++)
					{
						FontSetting setting = (FontSetting)characters[j];
						Array.Copy(BitConverter.GetBytes((ushort)setting.StartIndex), 0, runs, j * 4, 2);
						Array.Copy(BitConverter.GetBytes((ushort)sheets.AddFont(setting.Font)), 0, runs, j * 4 + 2, 2);
					}
					rich.FormatRuns = runs;
					if (rich.Index < 0 || table.GetByIndex(rich.Index) != rich)
					{
						table.AppendRichText(rich);
						cell.StoreValue();
					}
				}
			}
		}

		/// <summary>
		/// Cells made before the save filter renumbered styles and strings in the row store read
		/// their values again.
		/// </summary>
		internal static void ReloadCells(Workbook workbook)
		{
			for (int i = 0; i < workbook.Worksheets.Count; i++)
			{
				foreach (Cell cell in workbook.Worksheets[i].Cells.EnumerateCells())
				{
					cell.UpdateValue();
				}
			}
		}

		private static string MainNamespace
		{
			get
			{
				return StringIdResolver.bool_0 ? StringIdResolver.string_0 : StringIdResolver.string_1;
			}
		}

		private void WriteContentTypes(XmlWriter writer, int sheetCount, bool connections)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("Types");
			writer.WriteAttributeString("xmlns", ContentTypeNamespace);
			WriteContentType(writer, "Default", "Extension", "rels", "application/vnd.openxmlformats-package.relationships+xml");
			WriteContentType(writer, "Default", "Extension", "xml", "application/xml");
			string main = (this.fileFormatType == FileFormatType.Xlsm) ? "application/vnd.ms-excel.sheet.macroEnabled.main+xml" : SpreadsheetContentType + "sheet.main+xml";
			WriteContentType(writer, "Override", "PartName", "/xl/workbook.xml", main);
			for (int i = 0; i < sheetCount; i++)
			{
				WriteContentType(writer, "Override", "PartName", "/xl/worksheets/sheet" + (i + 1) + ".xml", SpreadsheetContentType + "worksheet+xml");
			}
			WriteContentType(writer, "Override", "PartName", "/xl/styles.xml", SpreadsheetContentType + "styles+xml");
			WriteContentType(writer, "Override", "PartName", "/xl/sharedStrings.xml", SpreadsheetContentType + "sharedStrings+xml");
			if (connections)
			{
				WriteContentType(writer, "Override", "PartName", "/xl/connections.xml", SpreadsheetContentType + "connections+xml");
			}
			writer.EndElementAuto();
		}

		internal static void WriteContentType(XmlWriter writer, string element, string keyName, string key, string contentType)
		{
			writer.StartElement(element);
			writer.WriteAttributeString(keyName, key);
			writer.WriteAttributeString("ContentType", contentType);
			writer.EndElementAuto();
		}

		/// <summary>
		/// pairs holds a relationship type's last segment, then its target, for each relationship;
		/// with external the targets lie outside the package.
		/// </summary>
		internal static void WriteRelationships(XmlWriter writer, string[] pairs, bool external)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("Relationships");
			writer.WriteAttributeString("xmlns", PackageRelationshipNamespace);
			for (int i = 0; i < pairs.Length; i += 2)
			{
				writer.StartElement("Relationship");
				writer.WriteAttributeString("Id", "rId" + (i / 2 + 1));
				writer.WriteAttributeString("Type", RelationshipNamespace + "/" + pairs[i]);
				writer.WriteAttributeString("Target", pairs[i + 1]);
				if (external)
				{
					writer.WriteAttributeString("TargetMode", "External");
				}
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
		}

		private void WriteWorkbook(XmlWriter writer)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("workbook");
			writer.WriteAttributeString("xmlns", MainNamespace);
			writer.WriteAttributeString("xmlns:r", RelationshipNamespace);
			if (this.workbook.Settings.Date1904)
			{
				writer.StartElement("workbookPr");
				writer.WriteAttributeString("date1904", "1");
				writer.EndElementAuto();
			}
			writer.StartElement("sheets");
			for (int i = 0; i < this.workbook.Worksheets.Count; i++)
			{
				writer.StartElement("sheet");
				writer.WriteAttributeString("name", this.workbook.Worksheets[i].Name);
				writer.WriteAttributeString("sheetId", StringIdResolver.IntToString(i + 1));
				writer.WriteAttributeString("r:id", "rId" + (i + 1));
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
			writer.StartElement("calcPr");
			writer.WriteAttributeString("fullCalcOnLoad", "1");
			writer.EndElementAuto();
			writer.EndElementAuto();
		}

		private void WriteSheet(XmlWriter writer, Worksheet sheet)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("worksheet");
			writer.WriteAttributeString("xmlns", MainNamespace);
			writer.WriteAttributeString("xmlns:r", RelationshipNamespace);
			writer.StartElement("sheetData");
			int row = -1;
			foreach (Cell cell in sheet.Cells.EnumerateCells())
			{
				string formula = cell.Formula;
				if (cell.Type == CellValueType.IsNull && formula == null && cell.GetStyleIndex() == 15)
				{
					continue;
				}
				if (cell.Row != row)
				{
					if (row != -1)
					{
						writer.EndElementAuto();
					}
					row = cell.Row;
					writer.StartElement("row");
					writer.WriteAttributeString("r", StringIdResolver.IntToString(row + 1));
				}
				WriteCell(writer, cell, formula);
			}
			if (row != -1)
			{
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
			writer.EndElementAuto();
		}

		/// <summary>
		/// A string value is the index of its shared-string entry; a formula's string result is
		/// written in place (t="str"), for it is not counted in the table.
		/// </summary>
		private void WriteCell(XmlWriter writer, Cell cell, string formula)
		{
			writer.StartElement("c");
			writer.WriteAttributeString("r", cell.Name);
			if (cell.GetStyleIndex() != 15)
			{
				writer.WriteAttributeString("s", StringIdResolver.IntToString(cell.GetStyleIndex()));
			}
			string value = null;
			object raw = formula == null ? cell.cellValue.Value : cell.Value;
			switch (cell.Type)
			{
			case CellValueType.IsString:
				if (formula == null)
				{
					writer.WriteAttributeString("t", "s");
					value = StringIdResolver.IntToString(((TextValue)raw).Index);
				}
				else
				{
					writer.WriteAttributeString("t", "str");
					value = (string)raw;
				}
				break;
			case CellValueType.IsBool:
				writer.WriteAttributeString("t", "b");
				value = ((bool)raw) ? "1" : "0";
				break;
			case CellValueType.IsError:
				writer.WriteAttributeString("t", "e");
				value = (string)cell.Value;
				break;
			case CellValueType.IsDateTime:
				// A formula's result comes as the DateTime its date format shows.
				value = (raw is DateTime ? CellsHelper.GetDoubleFromDateTime((DateTime)raw, this.workbook.Settings.Date1904) : (double)raw).ToString("R", CultureInfo.InvariantCulture);
				break;
			case CellValueType.IsNumeric:
				value = Convert.ToDouble(raw).ToString("R", CultureInfo.InvariantCulture);
				break;
			}
			if (formula != null)
			{
				writer.StartElement("f");
				writer.WriteString(formula.Substring(1));
				writer.EndElementAuto();
			}
			if (value != null)
			{
				writer.StartElement("v");
				writer.WriteString(value);
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
		}

		/// <summary>
		/// A database connection is written from its settings; other kinds, whose own properties
		/// are not read, are written back as they were read.
		/// </summary>
		private void WriteConnections(XmlWriter writer)
		{
			ExternalConnectionCollection connections = this.workbook.DataConnections;
			writer.WriteDeclaration(true);
			writer.StartElement("connections");
			writer.WriteAttributeString("xmlns", MainNamespace);
			for (int i = 0; i < connections.Count; i++)
			{
				ExternalConnection connection = connections[i];
				if (connection.GetType() != typeof(DBConnection))
				{
					if (connection.connectionXml != null)
					{
						writer.WriteRawMarkup(connection.connectionXml);
					}
					continue;
				}
				writer.StartElement("connection");
				WriteConnectionAttributes(writer, connection);
				DBConnection db = (DBConnection)connection;
				writer.StartElement("dbPr");
				WriteOptional(writer, "connection", db.ConnectionInfo);
				WriteOptional(writer, "command", db.Command);
				WriteOptional(writer, "serverCommand", db.GetCommandSource());
				writer.WriteAttributeString("commandType", StringIdResolver.IntToString((int)db.CommandType));
				writer.EndElementAuto();
				WriteParameters(writer, connection.Parameters);
				if (connection.extensionListXml != null)
				{
					writer.WriteRawMarkup(connection.extensionListXml);
				}
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
		}

		private static void WriteConnectionAttributes(XmlWriter writer, ExternalConnection connection)
		{
			writer.WriteAttributeString("id", StringIdResolver.IntToString(connection.ConnectionId));
			WriteOptional(writer, "sourceFile", connection.SourceFile);
			WriteOptional(writer, "odcFile", connection.OdcFile);
			WriteFlag(writer, "keepAlive", connection.KeepAlive);
			if (connection.RefreshInternal != 0)
			{
				writer.WriteAttributeString("interval", StringIdResolver.IntToString(connection.RefreshInternal));
			}
			WriteOptional(writer, "name", connection.Name);
			WriteOptional(writer, "description", connection.ConnectionDescription);
			writer.WriteAttributeString("type", StringIdResolver.IntToString((int)connection.Type));
			if (connection.ReConnectionMethod != ReConnectionMethodType.Required)
			{
				writer.WriteAttributeString("reconnectionMethod", StringIdResolver.IntToString((int)connection.ReConnectionMethod));
			}
			writer.WriteAttributeString("refreshedVersion", StringIdResolver.IntToString(connection.GetRefreshedVersion()));
			if (connection.GetMinRefreshableVersion() != 0)
			{
				writer.WriteAttributeString("minRefreshableVersion", StringIdResolver.IntToString(connection.GetMinRefreshableVersion()));
			}
			WriteFlag(writer, "savePassword", connection.SavePassword);
			WriteFlag(writer, "new", connection.IsNew);
			WriteFlag(writer, "deleted", connection.IsDeleted);
			WriteFlag(writer, "onlyUseConnectionFile", connection.OnlyUseConnectionFile);
			WriteFlag(writer, "background", connection.BackgroundRefresh);
			WriteFlag(writer, "refreshOnLoad", connection.RefreshOnLoad);
			WriteFlag(writer, "saveData", connection.SaveData);
			if (connection.Credentials != CredentialsMethodType.Integrated)
			{
				writer.WriteAttributeString("credentials", connection.Credentials.ToString().ToLowerInvariant());
			}
			WriteOptional(writer, "singleSignOnId", connection.SSOId);
		}

		private static void WriteParameters(XmlWriter writer, ConnectionParameterCollection parameters)
		{
			if (parameters.Count == 0)
			{
				return;
			}
			writer.StartElement("parameters");
			writer.WriteAttributeString("count", StringIdResolver.IntToString(parameters.Count));
			for (int i = 0; i < parameters.Count; i++)
			{
				ConnectionParameter parameter = parameters[i];
				writer.StartElement("parameter");
				WriteOptional(writer, "name", parameter.Name);
				if (parameter.SqlType != SqlDataType.SqlUnknownType)
				{
					writer.WriteAttributeString("sqlType", StringIdResolver.IntToString((int)parameter.SqlType));
				}
				if (parameter.Type != ConnectionParameterType.Prompt)
				{
					writer.WriteAttributeString("parameterType", parameter.Type.ToString().ToLowerInvariant());
				}
				WriteFlag(writer, "refreshOnChange", parameter.RefreshOnChange);
				WriteOptional(writer, "prompt", parameter.Prompt);
				object value = parameter.Value;
				if (value is bool)
				{
					writer.WriteAttributeString("boolean", ((bool)value) ? "1" : "0");
				}
				else if (value is double)
				{
					writer.WriteAttributeString("double", ((double)value).ToString("R", CultureInfo.InvariantCulture));
				}
				else if (value is int)
				{
					writer.WriteAttributeString("integer", StringIdResolver.IntToString((int)value));
				}
				else if (value is string)
				{
					writer.WriteAttributeString("string", (string)value);
				}
				WriteOptional(writer, "cell", parameter.CellReference);
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
		}

		private static void WriteOptional(XmlWriter writer, string name, string value)
		{
			if (value != null)
			{
				writer.WriteAttributeString(name, value);
			}
		}

		private static void WriteFlag(XmlWriter writer, string name, bool value)
		{
			if (value)
			{
				writer.WriteAttributeString(name, "1");
			}
		}
	}
}

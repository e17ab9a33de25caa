using System;
using System.Globalization;
using System.Text;
using Aspose.Cells;
using App.Records;
using Markup;
using Metadata;

namespace MetaXml
{
	/// <summary>
	/// Reads the cell values of content.xml's tables into the workbook's sheets, the n-th table
	/// into the n-th sheet. The first pass puts numbers, text and booleans; the second, run once
	/// the date system is known, puts dates and times.
	/// </summary>
	internal class SheetReader
	{
		private Workbook workbook;

		private LayoutContext context;

		private bool secondPass;

		internal SheetReader(Workbook workbook, LayoutContext context, bool secondPass)
		{
			this.workbook = workbook;
			this.context = context;
			this.secondPass = secondPass;
		}

		/// <summary>
		/// Opens content.xml and moves into office:body/office:spreadsheet, leaving the reader on
		/// its first child; null when the package has no such part or element.
		/// </summary>
		internal static MarkupReader OpenSpreadsheet(ZipPackage package)
		{
			MarkupReader reader = OpcPackageHelper.OpenReader(package, "content.xml", false);
			if (reader == null)
			{
				return null;
			}
			reader.MoveToContent();
			if (EnterChild(reader, "body") && EnterChild(reader, "spreadsheet"))
			{
				if (reader.IsEmptyElement())
				{
					reader.SkipElement();
				}
				else
				{
					reader.Read();
				}
				return reader;
			}
			reader.Close();
			return null;
		}

		/// <summary>
		/// Moves from a start tag to its first child of that local name, skipping the others.
		/// </summary>
		private static bool EnterChild(MarkupReader reader, string localName)
		{
			if (reader.IsEmptyElement())
			{
				return false;
			}
			reader.Read();
			while (DocumentHelpers.TryReadValue(reader))
			{
				if (reader.LocalName() == localName)
				{
					return true;
				}
				reader.SkipElement();
			}
			return false;
		}

		internal void ReadSheets(ZipPackage package)
		{
			MarkupReader reader = OpenSpreadsheet(package);
			if (reader == null)
			{
				return;
			}
			try
			{
				int sheetIndex = 0;
				while (DocumentHelpers.TryReadValue(reader))
				{
					if (reader.LocalName() == "table")
					{
						int row = 0;
						this.ReadRows(reader, this.workbook.Worksheets[sheetIndex].Cells, ref row);
						sheetIndex++;
					}
					else
					{
						reader.SkipElement();
					}
				}
			}
			finally
			{
				reader.Close();
			}
		}

		/// <summary>
		/// Rows sit in the table or in its header-rows, row-group and rows elements.
		/// </summary>
		private void ReadRows(MarkupReader reader, Cells cells, ref int row)
		{
			if (reader.IsEmptyElement())
			{
				reader.SkipElement();
				return;
			}
			reader.Read();
			while (DocumentHelpers.TryReadValue(reader))
			{
				switch (reader.LocalName())
				{
				case "table-row":
				{
					int count = GetCount(reader, "table:number-rows-repeated");
					this.ReadRow(reader, cells, row, count);
					row += count;
					break;
				}
				case "table-header-rows":
				case "table-row-group":
				case "table-rows":
					this.ReadRows(reader, cells, ref row);
					break;
				default:
					reader.SkipElement();
					break;
				}
			}
		}

		private void ReadRow(MarkupReader reader, Cells cells, int row, int rowCount)
		{
			if (reader.IsEmptyElement())
			{
				reader.SkipElement();
				return;
			}
			reader.Read();
			int column = 0;
			while (DocumentHelpers.TryReadValue(reader))
			{
				string name = reader.LocalName();
				if (name == "table-cell" || name == "covered-table-cell")
				{
					int count = GetCount(reader, "table:number-columns-repeated");
					this.ReadCell(reader, cells, row, rowCount, column, count);
					column += count;
				}
				else
				{
					reader.SkipElement();
				}
			}
		}

		/// <summary>
		/// Puts the cell's value into every cell it repeats over. The value comes from the
		/// office:value-type attributes; a string without office:string-value takes the text of
		/// its paragraphs, joined by line breaks. A cell without value type stays empty.
		/// </summary>
		private void ReadCell(MarkupReader reader, Cells cells, int row, int rowCount, int column, int columnCount)
		{
			string valueType = reader.GetAttributeByName("office:value-type");
			object value = null;
			bool usesDateSystem = false;
			switch (valueType)
			{
			case "float":
			case "percentage":
			case "currency":
				value = StringIdResolver.ParseDouble(reader.GetAttributeByName("office:value"));
				break;
			case "boolean":
				value = reader.GetAttributeByName("office:boolean-value") == "true";
				break;
			case "date":
				usesDateSystem = true;
				value = DateTimeParser.ParseDateTime(reader.GetAttributeByName("office:date-value"));
				break;
			case "time":
				usesDateSystem = true;
				value = CellsHelper.GetDateTimeFromDouble(DateTimeParser.ParseTime(reader.GetAttributeByName("office:time-value")), this.workbook.Settings.Date1904);
				break;
			case "string":
				value = reader.GetAttributeByName("office:string-value");
				break;
			}
			string text = ReadParagraphs(reader);
			if (valueType == "string" && value == null)
			{
				value = (text == null) ? "" : text;
			}
			if (value == null || usesDateSystem != this.secondPass)
			{
				return;
			}
			int lastRow = Math.Min(row + rowCount, 1048576);
			int lastColumn = Math.Min(column + columnCount, 16384);
			for (int i = row; i < lastRow; i++)
			{
				for (int j = column; j < lastColumn; j++)
				{
					Cell cell = cells[i, j];
					if (value is double)
					{
						cell.PutValue((double)value);
					}
					else if (value is bool)
					{
						cell.PutValue((bool)value);
					}
					else if (value is DateTime)
					{
						cell.PutValue((DateTime)value);
					}
					else
					{
						cell.PutValue((string)value);
					}
				}
			}
		}

		private static int GetCount(MarkupReader reader, string name)
		{
			string text = reader.GetAttributeByName(name);
			return (text == null) ? 1 : int.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads past the current element and returns the text of its text:p children, or null
		/// when it has none.
		/// </summary>
		private static string ReadParagraphs(MarkupReader reader)
		{
			if (reader.IsEmptyElement())
			{
				reader.SkipElement();
				return null;
			}
			reader.Read();
			StringBuilder text = null;
			while (DocumentHelpers.TryReadValue(reader))
			{
				if (reader.LocalName() == "p")
				{
					if (text == null)
					{
						text = new StringBuilder();
					}
					else
					{
						text.Append('\n');
					}
					ReadInline(reader, text);
				}
				else
				{
					reader.SkipElement();
				}
			}
			return (text == null) ? null : text.ToString();
		}

		/// <summary>
		/// Appends the text inside the current element: text nodes, spans, text:s (text:c spaces),
		/// text:tab and text:line-break.
		/// </summary>
		private static void ReadInline(MarkupReader reader, StringBuilder text)
		{
			if (reader.IsEmptyElement())
			{
				switch (reader.LocalName())
				{
				case "s":
					text.Append(' ', GetCount(reader, "text:c"));
					break;
				case "tab":
					text.Append('\t');
					break;
				case "line-break":
					text.Append('\n');
					break;
				}
				reader.SkipElement();
				return;
			}
			reader.Read();
			while (true)
			{
				switch (reader.NodeType())
				{
				case XmlNodeKind.const_0:
					return;
				case XmlNodeKind.const_1:
					ReadInline(reader, text);
					break;
				case XmlNodeKind.const_4:
					reader.Read();
					return;
				case XmlNodeKind.const_3:
					text.Append(reader.Value);
					reader.Read();
					break;
				default:
					reader.Read();
					break;
				}
			}
		}
	}
}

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
						Worksheet sheet = this.workbook.Worksheets[sheetIndex];
						string styleName = reader.GetAttributeByName("table:style-name");
						this.context.Sheet = sheet;
						int row = 0;
						int column = 0;
						this.ReadRows(reader, new WorksheetLayout(this.context, sheet), ref row, ref column);
						// The table style's master page gives the sheet its page layout, headers and
						// footers.
						HeaderFooterSettings settings = (styleName == null) ? null : (HeaderFooterSettings)this.context.masterPages[styleName];
						if (settings != null && !this.secondPass)
						{
							settings.ApplyTo(sheet.PageSetup, this.context);
						}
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
		/// Rows sit in the table or in its header-rows, row-group and rows elements, columns in it
		/// or its header-columns, column-group and columns elements. Columns and rows with a
		/// default cell style go into the layout as spans.
		/// </summary>
		private void ReadRows(MarkupReader reader, WorksheetLayout layout, ref int row, ref int column)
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
					string style = reader.GetAttributeByName("table:default-cell-style-name");
					if (style != null)
					{
						SpanDescriptor span = new SpanDescriptor();
						span.firstIndex = row;
						span.lastIndex = count;
						span.text = style;
						layout.Rows.Add(span);
					}
					this.ReadRow(reader, layout, row, count);
					row += count;
					break;
				}
				case "table-column":
				{
					int count = GetCount(reader, "table:number-columns-repeated");
					int style = this.GetStyleIndex(reader.GetAttributeByName("table:default-cell-style-name"));
					if (style != 15)
					{
						layout.SetRange(column, count).Style = style;
					}
					column += count;
					reader.SkipElement();
					break;
				}
				case "table-header-rows":
				case "table-row-group":
				case "table-rows":
				case "table-header-columns":
				case "table-column-group":
				case "table-columns":
					this.ReadRows(reader, layout, ref row, ref column);
					break;
				default:
					reader.SkipElement();
					break;
				}
			}
		}

		private void ReadRow(MarkupReader reader, WorksheetLayout layout, int row, int rowCount)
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
					this.ReadCell(reader, layout, row, rowCount, column, count);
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
		/// its paragraphs, joined by line breaks. A cell without value type stays empty. The cell
		/// takes its own style, else its row's default cell style, else its column's. A spanned
		/// cell is merged with the cells it covers.
		/// </summary>
		private void ReadCell(MarkupReader reader, WorksheetLayout layout, int row, int rowCount, int column, int columnCount)
		{
			int spannedRows = GetCount(reader, "table:number-rows-spanned");
			int spannedColumns = GetCount(reader, "table:number-columns-spanned");
			if (!this.secondPass && spannedRows * spannedColumns > 1)
			{
				layout.Sheet.Cells.Merge(row, column, spannedRows, spannedColumns);
			}
			string styleName = reader.GetAttributeByName("table:style-name");
			SpanDescriptor rowSpan = layout.GetRow(row);
			if (styleName == null && rowSpan != null)
			{
				styleName = rowSpan.text;
			}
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
			string text = ReadParagraphs(reader, false);
			if (valueType == "string" && value == null)
			{
				value = (text == null) ? "" : text;
			}
			if (value == null || usesDateSystem != this.secondPass)
			{
				return;
			}
			Cells cells = layout.Sheet.Cells;
			int lastRow = Math.Min(row + rowCount, 1048576);
			int lastColumn = Math.Min(column + columnCount, 16384);
			for (int i = row; i < lastRow; i++)
			{
				for (int j = column; j < lastColumn; j++)
				{
					Cell cell = cells[i, j];
					int style = (styleName == null) ? layout.GetRangeStyle(j) : this.GetStyleIndex(styleName);
					if (style != 15)
					{
						// Before the value, so a date's number format goes into the cell's own entry.
						cell.SetStyle(this.workbook.GetStyles()[style]);
					}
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

		/// <summary>
		/// The index in the workbook's style table of a cell style read from the package; 15, the
		/// default cell format, for none.
		/// </summary>
		private int GetStyleIndex(string name)
		{
			object index = (name == null) ? null : this.context.styleRegistry.lookup[name];
			return (index == null) ? 15 : (int)index;
		}

		private static int GetCount(MarkupReader reader, string name)
		{
			string text = reader.GetAttributeByName(name);
			return (text == null) ? 1 : int.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads past the current element and returns the text of its text:p children, or null
		/// when it has none. With codes, the text is that of a header or footer: an ampersand is
		/// doubled and the fields become their codes.
		/// </summary>
		internal static string ReadParagraphs(MarkupReader reader, bool codes)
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
					ReadInline(reader, text, codes);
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
		/// text:tab and text:line-break; with codes, the page number, page count, sheet name, date,
		/// time and file name fields as &P, &N, &A, &D, &T and &F.
		/// </summary>
		internal static void ReadInline(MarkupReader reader, StringBuilder text, bool codes)
		{
			int field = codes ? Array.IndexOf(Fields, reader.LocalName()) : -1;
			if (field != -1)
			{
				text.Append('&').Append("PNADTF"[field]);
				reader.SkipElement();
				return;
			}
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
				case XmlNodeKind.None:
					return;
				case XmlNodeKind.Element:
					ReadInline(reader, text, codes);
					break;
				case XmlNodeKind.EndElement:
					reader.Read();
					return;
				case XmlNodeKind.Text:
					text.Append(codes ? reader.Value.Replace("&", "&&") : reader.Value);
					reader.Read();
					break;
				default:
					reader.Read();
					break;
				}
			}
		}

		private static readonly string[] Fields = { "page-number", "page-count", "sheet-name", "date", "time", "file-name" };
	}
}

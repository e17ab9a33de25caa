using System;
using System.Collections;
using System.IO;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using Biff8Records;
using Formulas;
using Hashing;
using CompoundFiles;
using BiffStreams;

namespace CellWriting
{
	/// <summary>
	/// Writes a workbook as the BIFF8 "Workbook" stream: the globals substream (fonts, formats, XFs,
	/// palette, sheet list, sheet references and names, shared strings), then one substream per
	/// sheet with its sizes, cells and formulas. Sheets keep at most 65536 rows and 256 columns;
	/// cells past them are left out.
	/// </summary>
	internal class WorkbookWriter
	{
		private const int MaxRows = 65536;

		private const int MaxColumns = 256;

		/// <summary>
		/// XFs 0-14 are styles, 15 is the default cell XF; the cells' own XFs follow.
		/// </summary>
		private const int DefaultXf = 15;

		/// <summary>
		/// Custom number formats are numbered from 164, past the built-in ones.
		/// </summary>
		private const int FirstCustomFormat = 164;

		private Workbook workbook;

		private ArrayList strings = new ArrayList();

		/// <summary>
		/// The formatting runs of each SST string: null for a plain one.
		/// </summary>
		private ArrayList stringRuns = new ArrayList();

		private Hashtable stringIndexes = new Hashtable();

		private int stringCount;

		/// <summary>
		/// FONT records: the default font first, then the cells' own fonts.
		/// </summary>
		private ArrayList fonts = new ArrayList();

		private Hashtable fontIndexes = new Hashtable();

		/// <summary>
		/// The cells' XF bodies, from XF 16 on.
		/// </summary>
		private ArrayList xfs = new ArrayList();

		private Hashtable xfIndexes = new Hashtable();

		private byte[] defaultXf;

		private ArrayList formats = new ArrayList();

		/// <summary>
		/// The light cells source of the save; null when every sheet writes its stored cells.
		/// </summary>
		private LightCellsWriterBase lightCells;

		internal WorkbookWriter(Workbook workbook)
		{
			this.workbook = workbook;
			Style style = new Style(workbook.Worksheets);
			GetFontIndex(style.Font);
			defaultXf = GetXf(style, 0, 0);
		}

		/// <summary>
		/// Writes the file; the sheets lightCells starts take their cells from it.
		/// </summary>
		internal void Write(Stream stream, LightCellsWriterBase lightCells)
		{
			this.lightCells = lightCells;
			Write(stream);
		}

		/// <summary>
		/// Writes the compound file holding the "Workbook" stream; with the workbook's password set
		/// (not empty), the stream is RC4-enciphered behind a FILEPASS record.
		/// </summary>
		internal void Write(Stream stream)
		{
			CompoundFileReader file = new CompoundFileReader(WorksheetCollection.rootStorageClassId);
			file.GetRootStorage().Add("Workbook", WriteWorkbookStream(workbook.Settings.Password));
			PivotRecords.PivotSheetWriter.AddCacheStreams(file.GetRootStorage(), workbook);
			if (workbook.vbaProject != null)
			{
				CompoundStorage projectStorage = new CompoundStorage(Guid.Empty);
				file.GetRootStorage().Add("_VBA_PROJECT_CUR", projectStorage);
				new Office.Vba.VbaProjectWriter(workbook.vbaProject, projectStorage).Write();
			}
			// The compound file is made in memory, for its writer reads back what it writes.
			MemoryStream buffer = new MemoryStream();
			file.Save(buffer);
			buffer.WriteTo(stream);
		}

		private MemoryStream WriteWorkbookStream(string password)
		{
			ArrayList sheets = new ArrayList();
			for (int i = 0; i < workbook.Worksheets.Count; i++)
			{
				sheets.Add(WriteSheet(workbook.Worksheets[i], i == workbook.Worksheets.ActiveSheetIndex));
			}
			MemoryStream stream = new MemoryStream();
			RecordWriter writer = new RecordWriter(stream);
			new BofRecord(FileFormatType.Default).WriteTo(writer);
			EncryptionKey key = null;
			if (!string.IsNullOrEmpty(password))
			{
				key = new EncryptionKey(password);
				FilePassRecord filePass = new FilePassRecord();
				filePass.WriteEncryptionKey(key);
				filePass.WriteTo(writer);
			}
			// CODEPAGE: UTF-16.
			WriteRecord(writer, 66, BitConverter.GetBytes((ushort)1200));
			if (workbook.vbaProject != null)
			{
				// OBPROJ: the file holds a VBA project.
				WriteRecord(writer, 211, new byte[0]);
			}
			new WorkbookViewRecord(workbook.Worksheets).WriteTo(writer);
			// DATEMODE: 1 when serial dates count from 1904.
			WriteRecord(writer, 34, BitConverter.GetBytes((ushort)(workbook.Settings.Date1904 ? 1 : 0)));
			WriteFontsAndXfs(writer);
			// STYLE: the built-in Normal style on XF 0.
			WriteRecord(writer, 659, new byte[] { 0, 128, 0, 255 });
			PaletteRecord palette = new PaletteRecord();
			palette.WriteColors(workbook.Worksheets.GetPalette());
			palette.WriteTo(writer);
			PivotRecords.PivotSheetWriter.WriteCaches(writer, workbook);
			long[] positions = new long[sheets.Count];
			for (int i = 0; i < sheets.Count; i++)
			{
				positions[i] = writer.GetPosition() + 4;
				// The state byte: 0 visible, 1 hidden, 2 very hidden.
				Worksheet sheet = workbook.Worksheets[i];
				new StringRecord((short)(sheet.IsVisible ? 0 : sheet.IsVeryHidden() ? 2 : 1), sheet.Name, FileFormatType.Default).WriteTo(writer);
			}
			WriteReferenceTables(writer);
			new SharedStringsRecord(strings, stringRuns, stringCount).WriteTo(writer);
			new EmptyRecord().WriteTo(writer);
			// Each BOUNDSHEET points at the BOF of its sheet.
			for (int i = 0; i < sheets.Count; i++)
			{
				long start = stream.Position;
				stream.Position = positions[i];
				writer.WriteInt32((int)start);
				stream.Position = start;
				((MemoryStream)sheets[i]).WriteTo(stream);
			}
			if (key != null)
			{
				Encrypt(stream.GetBuffer(), (int)stream.Length, key);
			}
			stream.Position = 0L;
			return stream;
		}

		/// <summary>
		/// Enciphers every record's data but that of BOF and FILEPASS, and the sheet positions of
		/// BOUNDSHEET; record headers stay clear.
		/// </summary>
		private static void Encrypt(byte[] data, int length, EncryptionKey key)
		{
			int offset = 0;
			while (offset < length)
			{
				int code = BitConverter.ToUInt16(data, offset);
				int size = BitConverter.ToUInt16(data, offset + 2);
				offset += 4;
				if (code == 133)
				{
					key.Encrypt(data, offset + 4, size - 4);
				}
				else if (code != 2057 && code != 47)
				{
					key.Encrypt(data, offset, size);
				}
				offset += size;
			}
		}

		private MemoryStream WriteSheet(Worksheet sheet, bool active)
		{
			MemoryStream stream = new MemoryStream();
			RecordWriter writer = new RecordWriter(stream);
			new BofRecord(SheetType.Worksheet, FileFormatType.Default).WriteTo(writer);
			WriteSizes(writer, sheet.Cells);
			// DIMENSIONS: first row, last row + 1, first column, last column + 1 of the cells
			// written; all 0 for none. Filled in once the cells are written.
			long dimensionsPosition = writer.GetPosition() + 4;
			WriteRecord(writer, 512, new byte[14]);
			int[] bounds = new int[] { MaxRows, -1, MaxColumns, -1 };
			if (lightCells != null && lightCells.StartSheet(sheet.Index))
			{
				WriteLightCells(writer, sheet.Cells, bounds);
			}
			else
			{
				WriteStoredCells(writer, sheet, bounds);
			}
			if (bounds[1] > -1)
			{
				long end = stream.Position;
				stream.Position = dimensionsPosition;
				writer.WriteInt32(bounds[0]);
				writer.WriteInt32(bounds[1] + 1);
				writer.WriteUInt16((ushort)bounds[2]);
				writer.WriteUInt16((ushort)(bounds[3] + 1));
				stream.Position = end;
			}
			PivotRecords.PivotSheetWriter.WriteViews(writer, sheet);
			// WINDOW2: gridlines, headers, zeros, outline symbols; the first sheet selected and
			// shown.
			byte[] window = new byte[18];
			Array.Copy(BitConverter.GetBytes((ushort)(active ? 0x06B6 : 0x00B6)), 0, window, 0, 2);
			window[6] = 64;
			WriteRecord(writer, 574, window);
			WriteMergedCells(writer, sheet.Cells);
			WriteConditionalFormats(writer, sheet);
			new EmptyRecord().WriteTo(writer);
			return stream;
		}

		/// <summary>
		/// The ROW records, then the cells of the sheet's store. The cells of an array formula all
		/// give the tokens their top-left cell keeps: the first cell met with them heads the area,
		/// which runs to the last.
		/// </summary>
		private void WriteStoredCells(RecordWriter writer, Worksheet sheet, int[] bounds)
		{
			ArrayList cells = GetCells(sheet);
			WriteRows(writer, sheet.Cells);
			Hashtable areas = new Hashtable();
			for (int i = 0; i < cells.Count; i++)
			{
				Cell cell = (Cell)cells[i];
				byte[] tokens = cell.GetFormulaTokens();
				if (tokens != null)
				{
					int[] area = (int[])areas[tokens];
					if (area == null)
					{
						areas[tokens] = new int[] { cell.Row, cell.Column, cell.Row, cell.Column, 1 };
					}
					else
					{
						area[2] = Math.Max(area[2], cell.Row);
						area[3] = Math.Max(area[3], cell.Column);
						area[4]++;
					}
				}
			}
			for (int i = 0; i < cells.Count; i++)
			{
				WriteCell(writer, (Cell)cells[i], areas);
				Extend(bounds, (Cell)cells[i]);
			}
		}

		/// <summary>
		/// The rows and cells the light cells provider gives, each written as it comes: a ROW for a
		/// row of its own height or hidden, then its cells; a formula stands alone.
		/// </summary>
		private void WriteLightCells(RecordWriter writer, Cells cells, int[] bounds)
		{
			foreach (object item in lightCells.ReadRows(cells))
			{
				Row row = item as Row;
				if (row != null)
				{
					if (row.Index < MaxRows)
					{
						WriteRow(writer, row);
					}
					continue;
				}
				Cell cell = (Cell)item;
				byte[] tokens = cell.GetFormulaTokens();
				if (cell.Row >= MaxRows || cell.Column >= MaxColumns || (cell.Type == CellValueType.IsNull && tokens == null))
				{
					continue;
				}
				Hashtable areas = new Hashtable();
				if (tokens != null)
				{
					areas[tokens] = new int[] { cell.Row, cell.Column, cell.Row, cell.Column, 1 };
				}
				WriteCell(writer, cell, areas);
				Extend(bounds, cell);
			}
		}

		/// <summary>
		/// Widens the bounds (first row, last row, first column, last column) to hold the cell.
		/// </summary>
		private static void Extend(int[] bounds, Cell cell)
		{
			bounds[0] = Math.Min(bounds[0], cell.Row);
			bounds[1] = Math.Max(bounds[1], cell.Row);
			bounds[2] = Math.Min(bounds[2], cell.Column);
			bounds[3] = Math.Max(bounds[3], cell.Column);
		}

		/// <summary>
		/// MERGEDCELLS: the count, then first row, last row, first column, last column of each
		/// merged area; at most 1026 areas a record. Areas past the sheet's limits are left out,
		/// those reaching past them are cut there.
		/// </summary>
		private void WriteMergedCells(RecordWriter writer, Cells cells)
		{
			MergedAreaCollection merged = cells.GetMergedAreas();
			if (merged == null)
			{
				return;
			}
			ArrayList areas = new ArrayList();
			for (int i = 0; i < merged.Count; i++)
			{
				CellArea area = merged[i];
				if (CutArea(ref area))
				{
					areas.Add(area);
				}
			}
			for (int first = 0; first < areas.Count; first += 1026)
			{
				int count = Math.Min(1026, areas.Count - first);
				byte[] data = new byte[2 + count * 8];
				Array.Copy(BitConverter.GetBytes((ushort)count), 0, data, 0, 2);
				for (int i = 0; i < count; i++)
				{
					WriteArea(data, 2 + i * 8, (CellArea)areas[first + i]);
				}
				WriteRecord(writer, 229, data);
			}
		}

		/// <summary>
		/// Cuts area at the sheet's limits; false when it starts past them.
		/// </summary>
		private static bool CutArea(ref CellArea area)
		{
			if (area.StartRow >= MaxRows || area.StartColumn >= MaxColumns)
			{
				return false;
			}
			area.EndRow = Math.Min(area.EndRow, MaxRows - 1);
			area.EndColumn = Math.Min(area.EndColumn, MaxColumns - 1);
			return true;
		}

		/// <summary>
		/// The first row, last row, first column and last column of area, as ushorts at offset.
		/// </summary>
		private static void WriteArea(byte[] data, int offset, CellArea area)
		{
			Array.Copy(BitConverter.GetBytes((ushort)area.StartRow), 0, data, offset, 2);
			Array.Copy(BitConverter.GetBytes((ushort)area.EndRow), 0, data, offset + 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)area.StartColumn), 0, data, offset + 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)area.EndColumn), 0, data, offset + 6, 2);
		}

		/// <summary>
		/// CONDFMT with its id, the bounds and the areas within the sheet's limits (cut there), then
		/// a CF for each cell value or expression rule; the other kinds need records BIFF8 lacks. A CFEx
		/// for each rule follows them all, with its priority and stop-if-true.
		/// </summary>
		private void WriteConditionalFormats(RecordWriter writer, Worksheet sheet)
		{
			ArrayList entries = new ArrayList();
			for (int i = 0; i < sheet.ConditionalFormattings.Count; i++)
			{
				FormatConditionCollection conditions = sheet.ConditionalFormattings[i];
				ArrayList areas = new ArrayList();
				int[] bounds = new int[] { MaxRows, 0, MaxColumns, 0 };
				foreach (CellArea area in conditions.AreaList)
				{
					CellArea cut = area;
					if (CutArea(ref cut))
					{
						areas.Add(cut);
						bounds = new int[] { Math.Min(bounds[0], cut.StartRow), Math.Max(bounds[1], cut.EndRow), Math.Min(bounds[2], cut.StartColumn), Math.Max(bounds[3], cut.EndColumn) };
					}
				}
				ArrayList rules = new ArrayList();
				for (int j = 0; j < conditions.Count; j++)
				{
					FormatCondition condition = conditions[j];
					// A cell value rule without a comparison holds for no cell.
					if ((condition.Type == FormatConditionType.CellValue && condition.Operator != OperatorType.None) || condition.Type == FormatConditionType.Expression)
					{
						rules.Add(new FormatConditionEntry(condition, rules.Count, i + 1, new DifferentialFormat(condition.HasStyle ? condition.Style : null, workbook)));
					}
				}
				if (areas.Count == 0 || rules.Count == 0)
				{
					continue;
				}
				byte[] data = new byte[14 + areas.Count * 8];
				Array.Copy(BitConverter.GetBytes((ushort)rules.Count), 0, data, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)((i + 1) << 1)), 0, data, 2, 2);
				for (int k = 0; k < 4; k++)
				{
					Array.Copy(BitConverter.GetBytes((ushort)bounds[k]), 0, data, 4 + k * 2, 2);
				}
				Array.Copy(BitConverter.GetBytes((ushort)areas.Count), 0, data, 12, 2);
				for (int a = 0; a < areas.Count; a++)
				{
					WriteArea(data, 14 + a * 8, (CellArea)areas[a]);
				}
				WriteRecord(writer, 432, data);
				foreach (FormatConditionEntry entry in rules)
				{
					FormatConditionRecord record = new FormatConditionRecord();
					record.SetConditionData(entry);
					record.WriteTo(writer);
				}
				entries.AddRange(rules);
			}
			foreach (FormatConditionEntry entry in entries)
			{
				ConditionalFormatRecord record = new ConditionalFormatRecord();
				record.SetFormatCondition(entry);
				record.WriteTo(writer);
			}
		}

		/// <summary>
		/// DEFAULTROWHEIGHT (in twips), the page settings' HEADER and FOOTER, DEFCOLWIDTH, and
		/// COLINFO for each column of its own width or hidden; a width counts in 1/256 of a digit,
		/// with the 5 pixels of padding of a 7-pixel digit.
		/// </summary>
		private void WriteSizes(RecordWriter writer, Cells cells)
		{
			byte[] data = new byte[4];
			Array.Copy(BitConverter.GetBytes((ushort)cells.GetDefaultRowHeight()), 0, data, 2, 2);
			WriteRecord(writer, 549, data);
			WriteHeaderFooter(writer, cells.GetWorksheet().PageSetup);
			WriteRecord(writer, 85, BitConverter.GetBytes((ushort)cells.Columns.Width));
			foreach (Column column in cells.Columns)
			{
				if (column.Index >= MaxColumns || (!column.HasCustomWidth() && !column.IsHidden))
				{
					continue;
				}
				data = new byte[12];
				Array.Copy(BitConverter.GetBytes((ushort)column.Index), 0, data, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)column.Index), 0, data, 2, 2);
				Array.Copy(BitConverter.GetBytes((ushort)((column.Width + 5.0 / 7) * 256)), 0, data, 4, 2);
				data[6] = DefaultXf;
				data[8] = (byte)(column.IsHidden ? 1 : 0);
				WriteRecord(writer, 125, data);
			}
		}

		/// <summary>
		/// HEADER, then FOOTER, each only when one of its left, centre and right sections has text,
		/// then HEADERFOOTER.
		/// </summary>
		private static void WriteHeaderFooter(RecordWriter writer, PageSetup pageSetup)
		{
			for (int i = 0; i < 2; i++)
			{
				string[] sections = new string[3];
				for (int j = 0; j < 3; j++)
				{
					sections[j] = i == 0 ? pageSetup.GetHeader(j) : pageSetup.GetFooter(j);
				}
				if (string.Concat(sections) != "")
				{
					HeaderFooterRecord record = new HeaderFooterRecord(i == 0);
					record.SetSections(sections);
					record.WriteTo(writer);
				}
			}
			// HEADERFOOTER ends the page settings block, only when even or first pages have texts.
			if (pageSetup.GetHeaderFooterText(true, HeaderFooterSection.Even) + pageSetup.GetHeaderFooterText(false, HeaderFooterSection.Even) + pageSetup.GetHeaderFooterText(true, HeaderFooterSection.First) + pageSetup.GetHeaderFooterText(false, HeaderFooterSection.First) != "")
			{
				HeaderFooterExtRecord record = new HeaderFooterExtRecord();
				record.FillFromPageSetup(pageSetup, null);
				record.WriteTo(writer);
			}
		}

		/// <summary>
		/// ROW for each row of its own height (in twips) or hidden, before the cells.
		/// </summary>
		private void WriteRows(RecordWriter writer, Cells cells)
		{
			foreach (Row row in cells.Rows)
			{
				if (row.Index >= MaxRows)
				{
					break;
				}
				WriteRow(writer, row);
			}
		}

		private void WriteRow(RecordWriter writer, Row row)
		{
			if (!row.HasCustomHeight() && !row.IsHidden)
			{
				return;
			}
			byte[] data = new byte[16];
			Array.Copy(BitConverter.GetBytes((ushort)row.Index), 0, data, 0, 2);
			int count = row.GetEverCreatedCellCount();
			if (count > 0)
			{
				Array.Copy(BitConverter.GetBytes((ushort)Math.Min(row.GetCellByIndex(0).Column, MaxColumns - 1)), 0, data, 2, 2);
				Array.Copy(BitConverter.GetBytes((ushort)Math.Min(row.GetCellByIndex(count - 1).Column + 1, MaxColumns)), 0, data, 4, 2);
			}
			Array.Copy(BitConverter.GetBytes((ushort)row.GetHeightTwips()), 0, data, 6, 2);
			// Hidden (0x20) and a height of its own (0x40); the 0x100 bit is always set.
			data[12] = (byte)((row.IsHidden ? 0x20 : 0) | (row.HasCustomHeight() ? 0x40 : 0));
			data[13] = 1;
			data[14] = DefaultXf;
			WriteRecord(writer, 520, data);
		}

		/// <summary>
		/// The cells holding a value within the BIFF8 limits, by row, then column.
		/// </summary>
		private ArrayList GetCells(Worksheet sheet)
		{
			ArrayList list = new ArrayList();
			foreach (Cell cell in sheet.Cells.EnumerateCells())
			{
				if (cell.Row < MaxRows && cell.Column < MaxColumns && (cell.Type != CellValueType.IsNull || cell.GetFormulaTokens() != null))
				{
					list.Add(cell);
				}
			}
			return list;
		}

		private void WriteCell(RecordWriter writer, Cell cell, Hashtable areas)
		{
			byte[] tokens = cell.GetFormulaTokens();
			if (tokens != null)
			{
				WriteFormula(writer, cell, tokens, (int[])areas[tokens]);
				return;
			}
			byte[] data;
			short code;
			object value = cell.Value;
			switch (cell.Type)
			{
			case CellValueType.IsString:
			{
				// LABELSST: the string's index in the SST; a rich string is one with its runs.
				string text = (string)value;
				int[] runs = GetRuns(cell);
				string key = (runs == null) ? text : text + "\0" + string.Join(",", Array.ConvertAll(runs, x => x.ToString()));
				object index = stringIndexes[key];
				if (index == null)
				{
					index = strings.Count;
					stringIndexes[key] = index;
					strings.Add(text);
					stringRuns.Add(runs);
				}
				stringCount++;
				code = 253;
				data = new byte[10];
				Array.Copy(BitConverter.GetBytes((int)index), 0, data, 6, 4);
				break;
			}
			case CellValueType.IsBool:
			case CellValueType.IsError:
				// BOOLERR: the value, then 0 for a bool, 1 for an error code.
				code = 517;
				data = new byte[8];
				if (value is bool)
				{
					data[6] = (byte)((bool)value ? 1 : 0);
				}
				else
				{
					data[6] = FormulaManager.GetErrorCode((string)value);
					data[7] = 1;
				}
				break;
			case CellValueType.IsDateTime:
				code = 515;
				data = new byte[14];
				Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904)), 0, data, 6, 8);
				break;
			default:
				// NUMBER.
				code = 515;
				data = new byte[14];
				Array.Copy(BitConverter.GetBytes(Convert.ToDouble(value)), 0, data, 6, 8);
				break;
			}
			Array.Copy(BitConverter.GetBytes((ushort)cell.Row), 0, data, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)cell.Column), 0, data, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)GetXfIndex(cell)), 0, data, 4, 2);
			WriteRecord(writer, code, data);
		}

		/// <summary>
		/// The runs of a rich-text cell as pairs of first character and font index; null for plain
		/// text.
		/// </summary>
		private int[] GetRuns(Cell cell)
		{
			FontSetting[] characters = cell.GetCharacters();
			if (characters == null || characters.Length == 0)
			{
				return null;
			}
			int[] runs = new int[characters.Length * 2];
			for (int i = 0; i < characters.Length; i++)
			{
				runs[i * 2] = characters[i].StartIndex;
				runs[i * 2 + 1] = GetFontIndex(characters[i].Font);
			}
			return runs;
		}

		/// <summary>
		/// FORMULA: the cell, its last result, always calculate (1), then the tokens. The cells of an
		/// array formula keep a tExp token pointing at the top-left cell, whose FORMULA is followed
		/// by ARRAY with the area and the tokens. A string result follows in a STRING record.
		/// </summary>
		private void WriteFormula(RecordWriter writer, Cell cell, byte[] tokens, int[] area)
		{
			bool isArray = area[4] > 1;
			byte[] parsed = GetParsedFormula(isArray ? FormulaManager.CreateReference(area[0], area[1]) : tokens);
			byte[] data = new byte[20 + parsed.Length];
			Array.Copy(BitConverter.GetBytes((ushort)cell.Row), 0, data, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)cell.Column), 0, data, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)GetXfIndex(cell)), 0, data, 4, 2);
			// A result that is not a number: its kind at 6, a bool or error at 8, and FFFF at 12.
			object value = cell.Value;
			switch (cell.Type)
			{
			case CellValueType.IsNumeric:
				Array.Copy(BitConverter.GetBytes(Convert.ToDouble(value)), 0, data, 6, 8);
				break;
			case CellValueType.IsDateTime:
				Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904)), 0, data, 6, 8);
				break;
			case CellValueType.IsBool:
				data[6] = 1;
				data[8] = (byte)((bool)value ? 1 : 0);
				break;
			case CellValueType.IsError:
				data[6] = 2;
				data[8] = FormulaManager.GetErrorCode((string)value);
				break;
			case CellValueType.IsString:
				break;
			default:
				// Not calculated yet: an empty string.
				data[6] = 3;
				break;
			}
			if (cell.Type != CellValueType.IsNumeric && cell.Type != CellValueType.IsDateTime)
			{
				data[12] = 255;
				data[13] = 255;
			}
			data[14] = 1;
			parsed.CopyTo(data, 20);
			WriteRecord(writer, 6, data);
			if (isArray && cell.Row == area[0] && cell.Column == area[1])
			{
				byte[] body = GetParsedFormula(tokens);
				byte[] array = new byte[12 + body.Length];
				Array.Copy(BitConverter.GetBytes((ushort)area[0]), 0, array, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)area[2]), 0, array, 2, 2);
				array[4] = (byte)area[1];
				array[5] = (byte)area[3];
				array[6] = 1;
				body.CopyTo(array, 12);
				WriteRecord(writer, 545, array);
			}
			if (cell.Type == CellValueType.IsString)
			{
				string text = (string)value;
				byte[] result = new byte[3 + text.Length * 2];
				Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, result, 0, 2);
				result[2] = 1;
				Encoding.Unicode.GetBytes(text, 0, text.Length, result, 3);
				WriteRecord(writer, 519, result);
			}
		}

		/// <summary>
		/// The length of the tokens, the tokens, then the values of array constants, which follow
		/// their tArray token in the cell but go after all tokens in the file.
		/// </summary>
		internal static byte[] GetParsedFormula(byte[] tokens)
		{
			MemoryStream rgce = new MemoryStream();
			MemoryStream rgcb = new MemoryStream();
			for (int position = 0; position < tokens.Length; )
			{
				int length = FormulaManager.GetTokenLength(tokens, position);
				if (tokens[position] >= 32 && (tokens[position] & 0x9F) == 0)
				{
					rgce.Write(tokens, position, 8);
					rgcb.Write(tokens, position + 8, length - 8);
				}
				else
				{
					rgce.Write(tokens, position, length);
				}
				position += length;
			}
			byte[] parsed = new byte[2 + rgce.Length + rgcb.Length];
			Array.Copy(BitConverter.GetBytes((ushort)rgce.Length), 0, parsed, 0, 2);
			rgce.ToArray().CopyTo(parsed, 2);
			rgcb.ToArray().CopyTo(parsed, 2 + rgce.Length);
			return parsed;
		}

		/// <summary>
		/// What the formula tokens point into: the sheet references of tRef3d and tArea3d (a
		/// SUPBOOK of this workbook, then EXTERNSHEET) and the names of tName, numbered from 1
		/// (NAME records with their formulas).
		/// </summary>
		private void WriteReferenceTables(RecordWriter writer)
		{
			FormulaManager manager = workbook.Worksheets.Formula;
			ArrayList sheets = new ArrayList();
			for (int i = 0; manager.GetExternSheet(i) != null; i++)
			{
				sheets.Add(manager.GetExternSheet(i));
			}
			if (sheets.Count > 0)
			{
				byte[] book = new byte[4];
				Array.Copy(BitConverter.GetBytes((ushort)workbook.Worksheets.Count), 0, book, 0, 2);
				book[2] = 1;
				book[3] = 4;
				WriteRecord(writer, 430, book);
				// EXTERNSHEET: the SUPBOOK (0), first and last sheet of each reference.
				MergedCellsRecord externSheet = new MergedCellsRecord(FileFormatType.Default);
				foreach (CompositeKey key in sheets)
				{
					externSheet.CellIndices.Add((ushort)0);
					externSheet.CellIndices.Add((ushort)key.Minor);
					externSheet.CellIndices.Add((ushort)key.Revision);
				}
				externSheet.WriteTo(writer);
			}
			NameCollection names = workbook.Worksheets.Names;
			for (int i = 0; i < names.Count; i++)
			{
				new DefinedNameRecord(names[i]).WriteTo(writer);
			}
		}

		/// <summary>
		/// The XF of a cell's style. A date whose style keeps the General format takes format 14.
		/// </summary>
		private int GetXfIndex(Cell cell)
		{
			Style style = cell.GetStyle();
			int format = style.Number;
			if (style.Custom != null)
			{
				format = formats.IndexOf(style.Custom);
				if (format < 0)
				{
					format = formats.Add(style.Custom);
				}
				format += FirstCustomFormat;
			}
			else if (format == 0 && cell.Type == CellValueType.IsDateTime)
			{
				format = 14;
			}
			byte[] xf = GetXf(style, GetFontIndex(style.Font), format);
			string key = BitConverter.ToString(xf);
			if (key == BitConverter.ToString(defaultXf))
			{
				return DefaultXf;
			}
			object index = xfIndexes[key];
			if (index == null)
			{
				index = DefaultXf + 1 + xfs.Count;
				xfIndexes[key] = index;
				xfs.Add(xf);
			}
			return (int)index;
		}

		/// <summary>
		/// A cell XF on style 0: font, number format, alignment and protection, all its own.
		/// </summary>
		private byte[] GetXf(Style style, int font, int format)
		{
			byte[] xf = new byte[20];
			Array.Copy(BitConverter.GetBytes((ushort)font), 0, xf, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)format), 0, xf, 2, 2);
			xf[4] = (byte)((style.IsLocked ? 1 : 0) | (style.IsFormulaHidden ? 2 : 0));
			xf[6] = (byte)(PivotTableWriting.EnumConverter.GetHorizontalAlignmentCode(style.HorizontalAlignment) | (style.IsTextWrapped ? 8 : 0) | PivotTableWriting.EnumConverter.GetVerticalAlignmentCode(style.VerticalAlignment) << 4);
			// Angles below zero count on from 90: -45 is 135; 255 stacks the letters.
			xf[7] = (byte)(style.RotationAngle < 0 ? 90 - style.RotationAngle : style.RotationAngle);
			xf[8] = (byte)((style.IndentLevel & 15) | (style.ShrinkToFit ? 16 : 0) | (int)style.TextDirection << 6);
			xf[9] = 0xFC;
			// The fill pattern, then its colours; 64 and 65 are the system foreground and
			// background.
			xf[17] = (byte)((style.Pattern == BackgroundType.Solid ? 1 : 0) << 2);
			int colors = GetColorIndex(workbook, style.ForegroundColor, 64) | GetColorIndex(workbook, style.BackgroundColor, 65) << 7;
			Array.Copy(BitConverter.GetBytes((ushort)colors), 0, xf, 18, 2);
			return xf;
		}

		/// <summary>
		/// The FONT index of a font; index 4 is never used, so the fifth font on is one higher.
		/// </summary>
		private int GetFontIndex(Font font)
		{
			FontRecord record = new FontRecord();
			record.WriteFont(font, FileFormatType.Default);
			string key = BitConverter.ToString(record.Data);
			object index = fontIndexes[key];
			if (index == null)
			{
				index = (fonts.Count < 4) ? fonts.Count : fonts.Count + 1;
				fontIndexes[key] = index;
				fonts.Add(record);
			}
			return (int)index;
		}

		/// <summary>
		/// The palette index nearest a colour; an empty colour is the automatic one.
		/// </summary>
		internal static int GetColorIndex(Workbook workbook, System.Drawing.Color color, int automatic)
		{
			if (color.IsEmpty)
			{
				return automatic;
			}
			return workbook.Worksheets.GetPalette().GetNearestIndex(color.B << 16 | color.G << 8 | color.R);
		}

		/// <summary>
		/// The FONT records (the default one four times over while fewer are used, for indices 0 to
		/// 3), the FORMAT records of custom formats, then the XFs: 15 style XFs on the default font,
		/// the default cell XF and the cells' own.
		/// </summary>
		private void WriteFontsAndXfs(RecordWriter writer)
		{
			for (int i = 0; i < Math.Max(4, fonts.Count); i++)
			{
				((FontRecord)fonts[i < fonts.Count ? i : 0]).WriteTo(writer);
			}
			for (int i = 0; i < formats.Count; i++)
			{
				string format = (string)formats[i];
				byte[] data = new byte[5 + format.Length * 2];
				Array.Copy(BitConverter.GetBytes((ushort)(FirstCustomFormat + i)), 0, data, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)format.Length), 0, data, 2, 2);
				data[4] = 1;
				Encoding.Unicode.GetBytes(format, 0, format.Length, data, 5);
				WriteRecord(writer, 1054, data);
			}
			for (int i = 0; i < DefaultXf; i++)
			{
				// A style XF: locked, no parent.
				byte[] xf = new byte[20];
				Array.Copy(BitConverter.GetBytes((ushort)0xFFF5), 0, xf, 4, 2);
				xf[6] = 32;
				xf[9] = (byte)(i == 0 ? 0 : 0xF4);
				xf[18] = 0xC0;
				xf[19] = 0x20;
				WriteRecord(writer, 224, xf);
			}
			byte[] cellXf = (byte[])defaultXf.Clone();
			cellXf[9] = 0;
			WriteRecord(writer, 224, cellXf);
			for (int i = 0; i < xfs.Count; i++)
			{
				WriteRecord(writer, 224, (byte[])xfs[i]);
			}
		}

		private static void WriteRecord(RecordWriter writer, short code, byte[] data)
		{
			writer.WriteInt16(code);
			writer.WriteLowWord(data.Length);
			writer.WriteBytes(data);
		}
	}
}

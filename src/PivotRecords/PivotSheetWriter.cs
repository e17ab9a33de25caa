using System;
using System.Collections;
using System.IO;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Pivot;
using App.Formatting.Tokens;
using RangeModels;
using CompoundFiles;
using BiffStreams;

namespace PivotRecords
{
	/// <summary>
	/// Writes a workbook's pivot tables into an XLS file, each table with a cache of its own: in the
	/// globals the cache list (SXSTREAMID, SXVS, DCONREF for the source range), on each sheet its
	/// tables' views (SXVIEW, the fields' SXVD, SXVI and SXVDEX, the SXIVD of the row and column
	/// areas, the SXDI of the data fields, SXEX, then QSISXTAG, SXViewEx9 and SXADDL), and the
	/// caches' records in the streams of the "_SX_DB_CUR" storage. Caches are numbered from 1 in
	/// the order of the sheets and their tables.
	/// </summary>
	internal class PivotSheetWriter
	{
		/// <summary>
		/// The cache list of the globals substream.
		/// </summary>
		internal static void WriteCaches(RecordWriter writer, Workbook workbook)
		{
			int id = 0;
			for (int i = 0; i < workbook.Worksheets.Count; i++)
			{
				foreach (PivotTable table in workbook.Worksheets[i].PivotTables.pivotTables)
				{
					id++;
					WriteRecord(writer, 213, BitConverter.GetBytes((ushort)id));
					WriteRecord(writer, 227, BitConverter.GetBytes((ushort)PivotTableSourceType.ListDatabase));
					// DCONREF: the source range, then the sheet as a path into this workbook (2).
					string path = "\u0002" + table.sourceSheet.Name;
					byte[] data = new byte[8 + NumberParser.GetStoredLength(path)];
					Array.Copy(BitConverter.GetBytes((ushort)table.sourceRange[0]), 0, data, 0, 2);
					Array.Copy(BitConverter.GetBytes((ushort)table.sourceRange[2]), 0, data, 2, 2);
					data[4] = (byte)table.sourceRange[1];
					data[5] = (byte)table.sourceRange[3];
					Array.Copy(BitConverter.GetBytes((ushort)path.Length), 0, data, 6, 2);
					CompressedStringReader.WriteString(data, 8, path);
					WriteRecord(writer, 81, data);
					PivotTableData cache = new PivotTableData();
					cache.streamId = id;
					PivotRecordWriter.WriteCacheSource(writer, cache);
				}
			}
		}

		/// <summary>
		/// The views of a sheet's pivot tables.
		/// </summary>
		internal static void WriteViews(RecordWriter writer, Worksheet sheet)
		{
			// The caches of the sheets before come first.
			int firstCache = 0;
			for (int i = 0; i < sheet.Index; i++)
			{
				firstCache += sheet.Workbook.Worksheets[i].PivotTables.Count;
			}
			for (int t = 0; t < sheet.PivotTables.Count; t++)
			{
				PivotTable table = sheet.PivotTables[t];
				PivotTableData cache = table.BuildCacheData();
				WriteView(writer, table, cache, firstCache + t);
				PivotFieldCollection columns = new PivotFieldCollection();
				columns.fields.AddRange(table.ColumnFields.fields);
				if (table.DataFields.Count > 1)
				{
					// Several data fields stand as one more column field, index -2.
					columns.fields.Add(new PivotField("Data", -2));
				}
				foreach (PivotField field in table.BaseFields.fields)
				{
					PivotFieldRecord fieldRecord = new PivotFieldRecord();
					fieldRecord.Populate(new PivotFieldData(field));
					fieldRecord.WriteTo(writer);
					if (field.items != null && field.items.Count > 0)
					{
						// SXVI: each item points at its cache item; the default subtotal follows.
						for (int i = 0; i < field.items.Count; i++)
						{
							WriteItem(writer, 0, i);
						}
						WriteItem(writer, 1, -1);
					}
					PivotItemRecord itemRecord = new PivotItemRecord();
					itemRecord.Populate(new PivotItemData());
					itemRecord.WriteTo(writer);
				}
				if (table.RowFields.Count > 0)
				{
					PivotFieldIndexRecord rows = new PivotFieldIndexRecord();
					rows.Populate(table.RowFields);
					rows.WriteTo(writer);
				}
				if (columns.Count > 0)
				{
					PivotFieldIndexRecord columnRecord = new PivotFieldIndexRecord();
					columnRecord.Populate(columns);
					columnRecord.WriteTo(writer);
				}
				foreach (PivotField field in table.DataFields.fields)
				{
					PivotDataFieldRecord dataRecord = new PivotDataFieldRecord();
					dataRecord.Populate(new PivotDataFieldData(field));
					dataRecord.WriteTo(writer);
				}
				// SXEX: no formats, selections or page fields; no error, empty or style strings.
				byte[] extra = new byte[24];
				for (int i = 2; i < 8; i++)
				{
					extra[i] = 255;
				}
				for (int i = 18; i < 24; i++)
				{
					extra[i] = 255;
				}
				WriteRecord(writer, 241, extra);
				// The later-version part: the table's tag, its SXViewEx9 and the SXADDL records of the
				// view.
				PivotFieldNameRecord tag = new PivotFieldNameRecord();
				tag.Populate(new PivotNameData(table.Name ?? ""));
				tag.WriteTo(writer);
				new PivotAutoFormatRecord(new PivotAutoFormatData()).WriteTo(writer);
				PivotRecordWriter.WritePivotTable(writer, table);
			}
		}

		/// <summary>
		/// SXVIEW: the report's cells, its cache, the counts of fields in each area and of lines in
		/// the row and column areas, and the table's name. The report is laid out with the data
		/// caption in its top-left cell, the column headers below it, then the rows.
		/// </summary>
		private static void WriteView(RecordWriter writer, PivotTable table, PivotTableData cache, int cacheIndex)
		{
			int dataCount = table.DataFields.Count;
			int columnAxis = table.ColumnFields.Count + ((dataCount > 1) ? 1 : 0);
			int rowLines = (table.RowFields.Count > 0) ? CountLines(table.RowFields, cache) : 1;
			int columnLines = ((table.ColumnFields.Count > 0) ? CountLines(table.ColumnFields, cache) : 1) * Math.Max(1, dataCount);
			int firstDataRow = table.reportRow + 1 + Math.Max(1, columnAxis);
			int firstDataColumn = table.reportColumn + table.RowFields.Count;
			string name = table.Name ?? "";
			string dataName = "Data";
			byte[] data = new byte[44 + NumberParser.GetStoredLength(name) + NumberParser.GetStoredLength(dataName)];
			short[] values = new short[]
			{
				(short)table.reportRow, (short)(firstDataRow + rowLines - 1), (short)table.reportColumn, (short)(firstDataColumn + columnLines - 1),
				(short)(firstDataRow - 1), (short)firstDataRow, (short)firstDataColumn, (short)cacheIndex, 0,
				2, (short)((dataCount > 1) ? table.ColumnFields.Count : -1),
				(short)table.BaseFields.Count, (short)table.RowFields.Count, (short)columnAxis, 0, (short)dataCount,
				(short)rowLines, (short)columnLines,
				// Grand totals for rows and columns.
				3, 0,
				(short)name.Length, (short)dataName.Length
			};
			for (int i = 0; i < values.Length; i++)
			{
				Array.Copy(BitConverter.GetBytes(values[i]), 0, data, i * 2, 2);
			}
			int offset = 44 + CompressedStringReader.WriteString(data, 44, name);
			CompressedStringReader.WriteString(data, offset, dataName);
			WriteRecord(writer, 176, data);
		}

		/// <summary>
		/// The lines of a row or column area: one for each distinct combination of its fields'
		/// values in the source rows, one subtotal for each distinct value of the outer fields,
		/// and the grand total.
		/// </summary>
		private static int CountLines(PivotFieldCollection fields, PivotTableData cache)
		{
			int lines = 1;
			for (int depth = 1; depth <= fields.Count; depth++)
			{
				Hashtable prefixes = new Hashtable();
				foreach (int[] record in cache.records)
				{
					StringBuilder key = new StringBuilder();
					for (int i = 0; i < depth; i++)
					{
						key.Append(record[fields[i].BaseIndex]).Append(',');
					}
					prefixes[key.ToString()] = null;
				}
				lines += prefixes.Count;
			}
			return lines;
		}

		/// <summary>
		/// SXVI: the item type (0 a value, 1 the default subtotal), no flags, the cache item, no
		/// caption.
		/// </summary>
		private static void WriteItem(RecordWriter writer, short type, int cacheItem)
		{
			byte[] data = new byte[8];
			Array.Copy(BitConverter.GetBytes(type), 0, data, 0, 2);
			Array.Copy(BitConverter.GetBytes((short)cacheItem), 0, data, 4, 2);
			data[6] = 255;
			data[7] = 255;
			WriteRecord(writer, 178, data);
		}

		/// <summary>
		/// Adds the "_SX_DB_CUR" storage with one stream a cache, named by its number in 4 hex
		/// digits, when the workbook holds pivot tables.
		/// </summary>
		internal static void AddCacheStreams(CompoundStorage root, Workbook workbook)
		{
			CompoundStorage storage = null;
			int id = 0;
			for (int i = 0; i < workbook.Worksheets.Count; i++)
			{
				foreach (PivotTable table in workbook.Worksheets[i].PivotTables.pivotTables)
				{
					if (storage == null)
					{
						storage = new CompoundStorage(Guid.Empty);
						root.Add("_SX_DB_CUR", storage);
					}
					id++;
					PivotTableData cache = table.BuildCacheData();
					cache.streamId = id;
					storage.Add(id.ToString("X4"), WriteCacheStream(cache));
				}
			}
		}

		/// <summary>
		/// A cache stream: SXDB, SXDBEX (the refresh date, no formulas), then each field (SXFDB, SXFDBType and its items), then each record
		/// as the index of its value in every field (SXDBB), and EOF. Indexes take a byte while a
		/// field has fewer than 256 items, else two (flag 0x200).
		/// </summary>
		private static MemoryStream WriteCacheStream(PivotTableData cache)
		{
			MemoryStream stream = new MemoryStream();
			RecordWriter writer = new RecordWriter(stream);
			new PivotSourceRecord(cache).WriteTo(writer);
			new PivotDateCacheRecord(cache).WriteTo(writer);
			bool[] shortIndexes = new bool[cache.fields.Count];
			for (int f = 0; f < cache.fields.Count; f++)
			{
				FilterField field = (FilterField)cache.fields[f];
				shortIndexes[f] = field.items.Count < 256;
				int flags = GetFieldFlags(field) | (shortIndexes[f] ? 0 : 0x200);
				string name = field.name;
				byte[] data = new byte[16 + NumberParser.GetStoredLength(name)];
				Array.Copy(BitConverter.GetBytes((ushort)flags), 0, data, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)field.items.Count), 0, data, 6, 2);
				Array.Copy(BitConverter.GetBytes((ushort)field.items.Count), 0, data, 12, 2);
				Array.Copy(BitConverter.GetBytes((ushort)name.Length), 0, data, 14, 2);
				CompressedStringReader.WriteString(data, 16, name);
				WriteRecord(writer, 199, data);
				WriteRecord(writer, 443, new byte[2]);
				foreach (CacheItem item in field.items)
				{
					WriteCacheItem(writer, item.Value);
				}
			}
			foreach (int[] record in cache.records)
			{
				MemoryStream indexes = new MemoryStream();
				for (int f = 0; f < record.Length; f++)
				{
					indexes.WriteByte((byte)record[f]);
					if (!shortIndexes[f])
					{
						indexes.WriteByte((byte)(record[f] >> 8));
					}
				}
				WriteRecord(writer, 200, indexes.ToArray());
			}
			WriteRecord(writer, 10, new byte[0]);
			stream.Position = 0L;
			return stream;
		}

		/// <summary>
		/// The SXFDB flags of a field: every value is a shared item (1), with the kinds of its
		/// values: text only 0x480; whole numbers 0x520, other numbers 0x560, with text 0x5A0 and
		/// 0x5E0; dates 0x900, with numbers 0xD00, with text 0xD80. Text counts blanks and truth
		/// values too.
		/// </summary>
		private static int GetFieldFlags(FilterField field)
		{
			bool text = false;
			bool numbers = false;
			bool fractions = false;
			bool dates = false;
			foreach (CacheItem item in field.items)
			{
				if (item.Value is DateTime)
				{
					dates = true;
				}
				else if (item.Value is string || item.Value is bool || item.Value == null)
				{
					text = true;
				}
				else
				{
					numbers = true;
					double value = Convert.ToDouble(item.Value);
					fractions |= Math.Floor(value) != value;
				}
			}
			if (dates)
			{
				return 1 | (text ? 0xd80 : (numbers ? 0xd00 : 0x900));
			}
			if (!numbers)
			{
				return 1 | 0x480;
			}
			return 1 | (fractions ? 0x560 : 0x520) | (text ? 0x80 : 0);
		}

		/// <summary>
		/// SXSTRING for text, SXNUM for numbers, SXBOOL, SXDTR for dates, SXNIL for blanks.
		/// </summary>
		private static void WriteCacheItem(RecordWriter writer, object value)
		{
			if (value == null)
			{
				WriteRecord(writer, 207, new byte[0]);
			}
			else if (value is bool)
			{
				WriteRecord(writer, 202, BitConverter.GetBytes((ushort)((bool)value ? 1 : 0)));
			}
			else if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				byte[] data = new byte[8];
				Array.Copy(BitConverter.GetBytes((ushort)date.Year), 0, data, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)date.Month), 0, data, 2, 2);
				data[4] = (byte)date.Day;
				data[5] = (byte)date.Hour;
				data[6] = (byte)date.Minute;
				data[7] = (byte)date.Second;
				WriteRecord(writer, 206, data);
			}
			else if (value is string)
			{
				string text = (string)value;
				byte[] data = new byte[2 + NumberParser.GetStoredLength(text)];
				Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, data, 0, 2);
				CompressedStringReader.WriteString(data, 2, text);
				WriteRecord(writer, 205, data);
			}
			else
			{
				WriteRecord(writer, 201, BitConverter.GetBytes(Convert.ToDouble(value)));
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

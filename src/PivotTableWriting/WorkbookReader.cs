/*
 * Parses a binary record stream into a SheetData. Read loops over records and hands link,
 * sheet-name, defined-name and sheet-cache records to their handlers until it meets record 588; it
 * skips any other record by its length. Each handler reads its payload through the shared
 * RecordDataReader into the data field. ReadName and ReadSheetCache run their own loops over the
 * records that follow and return control to Read after their terminator. Cell values go into
 * per-row ElementStores keyed by column index.
 */
using System;
using System.Collections;
using System.IO;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;

namespace PivotTableWriting
{
	internal class WorkbookReader
	{
		internal WorkbookReader(RecordDataReader dataReader, SheetData sheetData)
		{
			this.dataReader = dataReader;
			this.sheetData = sheetData;
		}

		/// <summary>
		/// Record 588 is the only exit from this loop. Records 361 and 362 carry nothing used here
		/// and are skipped in the same way as unknown records.
		/// </summary>
		internal void Read(RecordReader reader, Hashtable relationships)
		{
			this.reader = reader;
			this.relationships = relationships;
			while (true)
			{
				this.recordType = reader.ReadRecordType();
				int num = this.recordType;
				switch (num)
				{
				case 359:
					this.ReadSheetNames();
					break;
				case 360:
					this.ReadSupBook();
					break;
				case 361:
				case 362:
					this.recordLength = reader.ReadRecordLength();
					reader.Seek((long)this.recordLength);
					break;
				case 363:
					this.ReadSheetCache();
					break;
				default:
					if (num != 577)
					{
						if (num != 588)
						{
							this.recordLength = reader.ReadRecordLength();
							reader.Seek((long)this.recordLength);
							break;
						}
						return;
					}
					this.ReadName();
					break;
				}
			}
		}

		private void ReadName()
		{
			this.data = this.dataReader.ReadData(this.reader);
			FormulaExpression expression = new FormulaExpression(this.sheetData)
			{
				Name = RecordHelpers.ReadLongString(this.data, 0)
			};
			this.sheetData.GetNames().Add(expression);
			// After the name record, this loop reads 586 (flags and sheet index) and 585 (formula
			// data) and skips other records until 587 closes the name. It skips one more byte
			// before returning to Read.
			while (true)
			{
				this.recordType = this.reader.ReadRecordType();
				switch (this.recordType)
				{
				case 586:
					this.data = this.dataReader.ReadData(this.reader);
					expression.SetFlags(BitConverter.ToUInt16(this.data, 0));
					expression.SetSheetIndex(BitConverter.ToInt32(this.data, 2));
					break;
				case 585:
					this.data = this.dataReader.ReadData(this.reader);
					// A payload of 4 bytes or fewer is ignored, so SetData is never called for
					// that name.
					if (this.data.Length > 4)
					{
						int num2 = this.data.Length;
						expression.SetData(new byte[num2]);
						Array.Copy(this.data, 0, expression.GetData(), 0, num2);
					}
					break;
				case 587:
					this.reader.Seek(1L);
					return;
				default:
					this.recordLength = this.reader.ReadRecordLength();
					this.reader.Seek((long)this.recordLength);
					break;
				}
			}
		}

		/// <summary>
		/// The payload starts with the row count as an Int32, then a flags byte whose bit 0 marks a
		/// refresh error. That error is stored as the string "true", which WorkbookWriter compares
		/// against.
		/// </summary>
		private void ReadSheetCache()
		{
			this.data = this.dataReader.ReadData(this.reader);
			int rowsCount = BitConverter.ToInt32(this.data, 0);
			bool flag = (this.data[4] & 1) != 0;
			RowList rowList = this.sheetData.CreateRowList(rowsCount);
			if (flag)
			{
				rowList.GetMetadata().Add(FontPropertyKey.RefreshError, "true");
			}
			// store stays null until a row record (366) selects a row, so cell records must follow
			// one. Each cell is added to the most recently selected row, and record 364 ends the
			// cache.
			ElementStore store = null;
			while (true)
			{
				this.recordType = this.reader.ReadRecordType();
				switch (this.recordType)
				{
				case 371:
					this.ReadStringCell(store);
					break;
				case 370:
					this.ReadErrorCell(store);
					break;
				case 369:
					this.ReadBoolCell(store);
					break;
				case 368:
					this.ReadNumberCell(store);
					break;
				case 367:
					this.ReadBlankCell(store);
					break;
				case 366:
				{
					this.data = this.dataReader.ReadData(this.reader);
					int rowIndex = BitConverter.ToInt32(this.data, 0);
					store = rowList.GetRow(rowIndex);
					break;
				}
				case 364:
					this.reader.Seek(1L);
					return;
				default:
					this.recordLength = this.reader.ReadRecordLength();
					this.reader.Seek((long)this.recordLength);
					break;
				}
			}
		}

		private void ReadBlankCell(ElementStore store)
		{
			this.data = this.dataReader.ReadData(this.reader);
			int index = BitConverter.ToInt32(this.data, 0);
			store.Add(index, null);
		}

		private void ReadNumberCell(ElementStore store)
		{
			this.data = this.dataReader.ReadData(this.reader);
			int index = BitConverter.ToInt32(this.data, 0);
			double value = BitConverter.ToDouble(this.data, 4);
			store.Add(index, value);
		}

		private void ReadBoolCell(ElementStore store)
		{
			this.data = this.dataReader.ReadData(this.reader);
			int index = BitConverter.ToInt32(this.data, 0);
			// Only a byte of exactly 1 reads as true, while the writer emits only 0 or 1.
			bool value = this.data[4] == 1;
			store.Add(index, value);
		}

		private void ReadErrorCell(ElementStore store)
		{
			this.data = this.dataReader.ReadData(this.reader);
			int index = BitConverter.ToInt32(this.data, 0);
			byte code = this.data[4];
			ErrorType value = WorkbookReader.ToErrorType(code);
			store.Add(index, value);
		}

		/// <summary>
		/// Inverse of ErrorCellRecord.ToErrorCode. Any unlisted code, such as 1 to 6, falls through
		/// to NA.
		/// </summary>
		internal static ErrorType ToErrorType(byte code)
		{
			byte b = code;
			if (b <= 15)
			{
				switch (b)
				{
				case 0:
					return ErrorType.Null;
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					break;
				case 7:
					return ErrorType.Div;
				default:
					if (b == 15)
					{
						return ErrorType.Value;
					}
					break;
				}
			}
			else
			{
				if (b == 23)
				{
					return ErrorType.Ref;
				}
				if (b == 29)
				{
					return ErrorType.Name;
				}
				if (b == 36)
				{
					return ErrorType.Number;
				}
				if (b == 42)
				{
					return ErrorType.NA;
				}
			}
			return ErrorType.NA;
		}

		private void ReadStringCell(ElementStore store)
		{
			this.data = this.dataReader.ReadData(this.reader);
			int index = BitConverter.ToInt32(this.data, 0);
			int num = 4;
			string value = RecordHelpers.ReadLongString(this.data, num);
			store.Add(index, value);
		}

		private void ReadSheetNames()
		{
			this.data = this.dataReader.ReadData(this.reader);
			int num = BitConverter.ToInt32(this.data, 0);
			int index = 4;
			// Rejects a negative count, or one larger than the bytes left after the count; for
			// example, a 10-byte payload allows at most 6 names. Names are then read in sequence,
			// with index advancing past each one.
			if (num < 0 || num > this.data.Length - index)
			{
				throw new InvalidDataException("Invalid sheet name count.");
			}
			string[] array = new string[num];
			for (int i = 0; i < num; i++)
			{
				array[i] = RecordHelpers.ReadString(this.data, ref index);
			}
			this.sheetData.SetSheetNames(array);
		}

		/// <summary>
		/// Byte 0 chooses the link kind, and the two strings start at offset 2. For kinds 0 and 2,
		/// the first string is a key looked up in relationships to get a HyperlinkEntry target;
		/// kind 1 uses the string as is. Any other kind leaves Type and the link unchanged.
		/// </summary>
		private void ReadSupBook()
		{
			this.data = this.dataReader.ReadData(this.reader);
			int index = 2;
			string text = RecordHelpers.ReadString(this.data, ref index);
			string text2 = RecordHelpers.ReadString(this.data, ref index);
			byte b = this.data[0];
			if (b != 0)
			{
				if (b != 1)
				{
					if (b == 2)
					{
						this.sheetData.Type = LinkEntryType.Item4;
						text = ((HyperlinkEntry)this.relationships[text]).Target;
						this.sheetData.SetLink(text2, text);
					}
				}
				else
				{
					this.sheetData.Type = LinkEntryType.Item3;
					this.sheetData.SetLink(text2, text);
				}
			}
			else
			{
				this.sheetData.Type = LinkEntryType.Item0;
				text = ((HyperlinkEntry)this.relationships[text]).Target;
				this.sheetData.SetReference(SheetData.ParseReference(text, ReferenceStyle.A1));
			}
		}

		private SheetData sheetData;

		private RecordReader reader;

		private RecordDataReader dataReader;

		private int recordType;

		private int recordLength;

		/// <summary>
		/// Scratch buffer that every handler replaces. Each value is parsed out of it before the
		/// next record is read.
		/// </summary>
		private byte[] data;

		private Hashtable relationships;
	}
}

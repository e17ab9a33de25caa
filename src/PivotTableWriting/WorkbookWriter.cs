/*
 * Serializes a SheetData into a binary part in the record order WorkbookReader expects. That order
 * is the link record, then the optional sheet names, then each defined name ending in 587, then
 * each sheet cache ending in 364, and finally 588. All output is buffered in the MemoryStream
 * created by the constructor and handed to PivotSerializer.WritePart in one piece.
 */
#region Using Directives

using System;
using System.Collections;
using System.IO;
using Aspose.Cells;
using App.Formatting.Tokens;
using BiffRecords;
using App.Records;

#endregion

namespace PivotTableWriting
{
	internal class WorkbookWriter
	{
		internal WorkbookWriter(PivotSerializer contentWriter, SheetData sheetData)
		{
			this.contentWriter = contentWriter;
			this.sheetData = sheetData;
			this.stream = new MemoryStream();
		}

		/// <summary>
		/// Single use: the buffer is closed and set to null after the part is written, so a second
		/// call has no buffer to write into.
		/// </summary>
		internal void Write(string partName, BiffStream output)
		{
			this.Write();
			PivotSerializer.WritePart(partName, this.stream, output);
			this.stream.Close();
			this.stream = null;
		}

		private void Write()
		{
			SupBookRecord supBookRecord = new SupBookRecord();
			supBookRecord.WriteLinkTarget(this.sheetData);
			supBookRecord.WriteTo(this.stream);
			if (this.sheetData.GetSheetNames() != null)
			{
				SheetNamesRecord sheetNamesRecord = new SheetNamesRecord(this.sheetData);
				sheetNamesRecord.WriteTo(this.stream);
			}
			this.WriteNames();
			this.WriteSheetCaches();
			// 588 is the terminator at which WorkbookReader.Read stops.
			BinaryRecord endRecord = new BinaryRecord(588);
			endRecord.WriteTo(this.stream);
		}

		private void WriteNames()
		{
			ArrayList arrayList = this.sheetData.GetNames();
			if (arrayList.Count <= 0)
			{
				return;
			}
			for (int i = 0; i < arrayList.Count; i++)
			{
				FormulaExpression expression = (FormulaExpression)arrayList[i];
				NameRecord2 nameRecord = new NameRecord2(expression);
				nameRecord.WriteTo(this.stream);
				// The data record is written only when the expression holds data, matching
				// ReadName, which keeps only 585 payloads longer than 4 bytes.
				if (expression.GetData() != null)
				{
					NameDataRecord dataRecord = new NameDataRecord(expression);
					dataRecord.WriteTo(this.stream);
				}
				NameIndexRecord indexRecord = new NameIndexRecord(this.sheetData, expression);
				indexRecord.WriteTo(this.stream);
				BinaryRecord endRecord = new BinaryRecord(587);
				endRecord.WriteTo(this.stream);
			}
		}

		private void WriteSheetCaches()
		{
			// Caches are written only when sheet names exist and at least one sheet has a row
			// list; otherwise no cache records appear at all.
			if (this.sheetData.GetSheetNames() == null)
			{
				return;
			}
			string[] array = this.sheetData.GetSheetNames();
			if (array.Length <= 0)
			{
				return;
			}
			int num = array.Length;
			bool flag = false;
			for (int i = 0; i < num; i++)
			{
				if (this.sheetData.GetRowList(array[i]) != null)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return;
			}
			for (int j = 0; j < num; j++)
			{
				RowList rowList = this.sheetData.GetRowList(array[j]);
				if (rowList != null)
				{
					bool refreshError = false;
					object obj = rowList.GetMetadata().GetProperty(FontPropertyKey.RefreshError);
					if (obj != null && ((string)obj).Equals("true"))
					{
						refreshError = true;
					}
					// j is the sheet's position in the names array, so sheets without a row list
					// leave gaps. For example, with names A, B and C and only C cached, the single
					// cache record is built with index 2.
					RowEntryRecord rowEntryRecord = new RowEntryRecord(j, refreshError);
					rowEntryRecord.WriteTo(this.stream);
					if (rowList.HasRows())
					{
						ArrayList rows = rowList.rows;
						int count = rows.Count;
						for (int k = 0; k < count; k++)
						{
							ElementStore store = (ElementStore)rows[k];
							// Each row is a 366 record built from store.Index and followed by its
							// cells. This matches ReadSheetCache, which adds each cell to the last
							// row record it read.
							BinaryRecord rowRecord = new BinaryRecord(366, store.Index);
							rowRecord.WriteTo(this.stream);
							if (store.HasData())
							{
								ArrayList arrayList = store.ReadAllCells();
								int count2 = arrayList.Count;
								for (int l = 0; l < count2; l++)
								{
									CellData cell = (CellData)arrayList[l];
									this.WriteCell(cell);
								}
							}
						}
					}
					BinaryRecord endRecord = new BinaryRecord(364);
					endRecord.WriteTo(this.stream);
				}
			}
		}

		private void WriteCell(CellData cell)
		{
			// String cells break out of the switch and are written after it. Any value type not
			// listed here produces no record, so those cells are dropped on write.
			switch (cell.Type)
			{
			case CellValueType.IsNumeric:
			{
				NumberCellRecord numberRecord = new NumberCellRecord();
				numberRecord.WriteValue(cell);
				numberRecord.WriteTo(this.stream);
				return;
			}
			case CellValueType.IsString:
				break;
			case CellValueType.IsBool:
			{
				BoolCellRecord boolRecord = new BoolCellRecord();
				boolRecord.WriteValue(cell);
				boolRecord.WriteTo(this.stream);
				return;
			}
			case CellValueType.IsError:
			{
				ErrorCellRecord errorRecord = new ErrorCellRecord();
				errorRecord.WriteValue(cell);
				errorRecord.WriteTo(this.stream);
				return;
			}
			default:
				return;
			}
			StringCellRecord stringRecord = new StringCellRecord();
			stringRecord.WriteValue(cell);
			stringRecord.WriteTo(this.stream);
		}

		private SheetData sheetData;

		private MemoryStream stream;

		private PivotSerializer contentWriter;
	}
}

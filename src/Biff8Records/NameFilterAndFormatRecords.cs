/*
 * Builds the byte payloads of several fixed-layout records: a name with its comment, merged-cell
 * index lists, autofilter columns with their criteria, and conditional-format rules. Each class
 * sets its code in the constructor, then a Set, Load or Write method sizes Length and fills
 * recordData from a model object, so that method must run before the record is written.
 * MergedCellsRecord writes straight to the RecordWriter and splits long lists into chunks.
 * AutoFilterRecord writes its own payload and then the FilterCriterionRecord children that
 * LoadFilterColumn built. Multi-byte values go through BitConverter, so their byte order follows
 * the platform's endianness.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;
using BiffStreams;

namespace Biff8Records
{
	/// <summary>
	/// Record that holds a Name's text and comment as two length-prefixed strings after a 16-byte
	/// fixed part.
	/// </summary>
	internal class NameRecord2 : RecordBase
	{
		internal NameRecord2()
		{
			SetCode(2196);
		}

		/// <summary>
		/// Layout: bytes 0 and 1 hold 2196 low byte first, 12-13 the text's character count, and
		/// 14-15 the comment's. From 16 come a flag byte and the text's stored bytes, then a flag
		/// byte and the comment's. With stored arrays of 5 and 0 bytes, Length is 16 + 2 + 5 + 0 =
		/// 23.
		/// </summary>
		internal void WriteName(Name name)
		{
			string text = name.Text;
			string comment = name.Comment;
			SetLength(16);
			byte[] bytes = NumberParser.GetStoredBytes(text);
			byte[] bytes2 = NumberParser.GetStoredBytes(comment);
			SetLength((short)(Length + (short)(2 + bytes.Length + bytes2.Length)));
			recordData = new byte[(int)Length];
			recordData[0] = 148;
			recordData[1] = 8;
			int num = 12;
			// Counts are in characters, not stored bytes, and are cut to 16 bits.
			Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, recordData, 12, 2);
			Array.Copy(BitConverter.GetBytes((ushort)comment.Length), 0, recordData, 14, 2);
			num = 16;
			// The flag is 0 when the stored byte count equals the character count and 1 otherwise;
			// the comment uses the same rule.
			if (bytes.Length == text.Length)
			{
				recordData[num++] = 0;
			}
			else
			{
				recordData[num++] = 1;
			}
			Array.Copy(bytes, 0, recordData, num, bytes.Length);
			num += bytes.Length;
			if (bytes2.Length == comment.Length)
			{
				recordData[num++] = 0;
			}
			else
			{
				recordData[num++] = 1;
			}
			Array.Copy(bytes2, 0, recordData, num, bytes2.Length);
			num += bytes2.Length;
		}
	}
	internal class MergedCellsRecord : RecordBase
	{
		/// <summary>
		/// Flat list of ushort values, each written as two bytes; the record writes Count / 3 as
		/// its leading count.
		/// </summary>
		internal System.Collections.ArrayList CellIndices;

		internal MergedCellsRecord(FileFormatType fileFormatType)
		{
			fileFormat = fileFormatType;
			SetCode(23);
			SetLength(2);
			CellIndices = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Writes the header, count and indices itself instead of using recordData, so lists that
		/// are too long for one chunk can be split.
		/// </summary>
		internal override void WriteTo(RecordWriter writer)
		{
			SetLength((short)(2 + CellIndices.Count * 2));
			// Below 4107 entries everything fits in one chunk whose length is 2 + Count * 2.
			if (CellIndices.Count < 4107)
			{
				writer.WriteInt16(GetCode());
				writer.WriteInt16(Length);
				writer.WriteUInt16((ushort)(CellIndices.Count / 3));
				for (int i = 0; i < CellIndices.Count; i++)
				{
					writer.WriteUInt16((ushort)CellIndices[i]);
				}
				return;
			}
			// The first chunk is fixed at 8210 bytes: the 2-byte count plus 4104 indices.
			writer.WriteInt16(GetCode());
			writer.WriteInt16(8210);
			writer.WriteUInt16((ushort)(CellIndices.Count / 3));
			for (int i = 0; i < 4104; i++)
			{
				writer.WriteUInt16((ushort)CellIndices[i]);
			}
			int num11 = 4104;
			int num12 = CellIndices.Count - 4104;
			// Before each later chunk a 60 word is written, then that chunk's byte length.
			writer.WriteLowWord(60);
			// Full chunks carry 4110 indices (8220 bytes). With 10000 entries, 4104 go in the
			// first chunk, one full chunk takes 4110, and the last takes 1786 with length 3572.
			while (num12 > 4110)
			{
				writer.WriteInt16(8220);
				for (int i = 0; i < 4110; i++)
				{
					writer.WriteUInt16((ushort)CellIndices[num11 + i]);
				}
				num11 += 4110;
				num12 = CellIndices.Count - num11;
				writer.WriteLowWord(60);
			}
			// The last chunk holds whatever is left, up to 4110 indices, so exactly 4110 left
			// gives one more full-size chunk.
			writer.WriteInt16((short)(num12 * 2));
			for (int i = 0; i < num12; i++)
			{
				writer.WriteUInt16((ushort)CellIndices[num11 + i]);
			}
		}
	}
	/// <summary>
	/// Autofilter record for one filter column. The criteria built by LoadFilterColumn follow it in
	/// the stream.
	/// </summary>
	internal class AutoFilterRecord : RecordBase
	{
		private RecordBase[] childRecords;

		internal AutoFilterRecord()
		{
			SetCode(2174);
		}

		/// <summary>
		/// Writes this record first, then each child record in the order LoadFilterColumn stored
		/// them.
		/// </summary>
		internal override void WriteTo(RecordWriter writer)
		{
			base.WriteTo(writer);
			if (childRecords != null)
			{
				RecordBase[] array = childRecords;
				int i = 0;
				while (i < array.Length)
				{
					RecordBase record = array[i];
					record.WriteTo(writer);
					i++;
				}
			}
		}

		/// <summary>
		/// Fills a 60-byte payload for one column and rebuilds childRecords. Filter must be a
		/// MultipleFilterCollection, or the cast throws InvalidCastException.
		/// </summary>
		internal void LoadFilterColumn(FilterColumn filterColumn)
		{
			childRecords = null;
			MultipleFilterCollection multipleFilterCollection = (MultipleFilterCollection)filterColumn.Filter;
			SetLength(60);
			recordData = new byte[(int)Length];
			int num = WriteHeader(filterColumn);
			// Byte 12 holds only the low byte of FieldIndex; byte 13 stays zero.
			recordData[num] = (byte)filterColumn.FieldIndex;
			num += 2;
			if (filterColumn.IsButtonHidden())
			{
				recordData[num] = 1;
			}
			// After the hidden-button byte at 14, bytes 18 to 25 are left zero, so the counts land
			// at 26 and 30.
			num += 4;
			num += 8;
			// num2 counts non-date items plus one for MatchBlank, and num3 counts
			// DateTimeGroupItem entries. Three items with one date and MatchBlank set give num2 =
			// 3, num3 = 1 and four children.
			int num2 = multipleFilterCollection.Count;
			int num3 = 0;
			IEnumerator enumerator = multipleFilterCollection.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (current is DateTimeGroupItem)
				{
					num3++;
				}
			}
			num2 -= num3;
			if (multipleFilterCollection.MatchBlank)
			{
				num2++;
			}
			Array.Copy(BitConverter.GetBytes(num2), 0, recordData, num, 4);
			num += 4;
			Array.Copy(BitConverter.GetBytes(num3), 0, recordData, num, 4);
			num += 4;
			AutoFilter autoFilter = filterColumn.FilterColumns.AutoFilter;
			// Byte 34 is 8 when the filter has no table or belongs to a worksheet. Bytes 35 to 39
			// stay zero.
			if (autoFilter.table == null || autoFilter.table is Worksheet)
			{
				recordData[num] = 8;
			}
			num++;
			num += 5;
			int num4 = -1;
			// Bytes 40 to 43 take the ListObject's Id, or -1 when the filter isn't on a
			// ListObject.
			if (autoFilter.table != null && autoFilter.table is Aspose.Cells.Tables.ListObject)
			{
				num4 = ((Aspose.Cells.Tables.ListObject)autoFilter.table).Id;
			}
			Array.Copy(BitConverter.GetBytes(num4), 0, recordData, num, 4);
			// Children are stored as value criteria first, then the blank criterion, then date
			// criteria. The count fields written above match this array's size.
			childRecords = new RecordBase[num2 + num3];
			int num5 = 0;
			IEnumerator enumerator2 = multipleFilterCollection.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				object current2 = enumerator2.Current;
				if (current2 is DateTimeGroupItem)
				{
					continue;
				}
				FilterCriterionRecord valueRecord = new FilterCriterionRecord();
				valueRecord.SetValueCriterion(filterColumn, current2);
				childRecords[num5] = valueRecord;
				num5++;
			}
			if (multipleFilterCollection.MatchBlank)
			{
				FilterCriterionRecord blankRecord = new FilterCriterionRecord();
				blankRecord.SetBlankCriterion(filterColumn);
				childRecords[num5] = blankRecord;
				num5++;
			}
			IEnumerator enumerator3 = multipleFilterCollection.GetEnumerator();
			while (enumerator3.MoveNext())
			{
				object current3 = enumerator3.Current;
				if (current3 is DateTimeGroupItem)
				{
					FilterCriterionRecord dateRecord = new FilterCriterionRecord();
					dateRecord.SetDateCriterion(filterColumn, (DateTimeGroupItem)current3);
					childRecords[num5] = dateRecord;
					num5++;
				}
			}
		}

		/// <summary>
		/// Writes the 12-byte header shared by the autofilter payload. Bytes 0 and 1 hold 2174,
		/// byte 2 is 1, and bytes 4 to 11 hold the low 16 bits of the filter area's start row, end
		/// row, start column and end column.
		/// </summary>
		private int WriteHeader(FilterColumn filterColumn)
		{
			recordData[0] = 126;
			recordData[1] = 8;
			recordData[2] = 1;
			CellArea cellArea = filterColumn.FilterColumns.AutoFilter.GetCellArea();
			Array.Copy(BitConverter.GetBytes(cellArea.StartRow), 0, recordData, 4, 2);
			Array.Copy(BitConverter.GetBytes(cellArea.EndRow), 0, recordData, 6, 2);
			Array.Copy(BitConverter.GetBytes(cellArea.StartColumn), 0, recordData, 8, 2);
			Array.Copy(BitConverter.GetBytes(cellArea.EndColumn), 0, recordData, 10, 2);
			return 12;
		}
	}
	/// <summary>
	/// One filter criterion for an AutoFilterRecord. Each setter adds to the 12-byte base Length,
	/// so only one setter may be called per instance.
	/// </summary>
	internal class FilterCriterionRecord : RecordBase
	{
		internal FilterCriterionRecord()
		{
			SetCode(2175);
			SetLength(12);
		}

		/// <summary>
		/// The value's ToString text is stored as UTF-16 from byte 23. "abc" gives 6 bytes and
		/// Length 12 + 11 + 6 = 29.
		/// </summary>
		internal void SetValueCriterion(FilterColumn filterColumn, object value)
		{
			string text = value.ToString();
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
			SetLength((short)(Length + (short)(11 + bytes.Length)));
			recordData = new byte[(int)Length];
			int num = WriteHeader(filterColumn.FilterColumns.AutoFilter.GetCellArea());
			recordData[num] = 6;
			recordData[num + 1] = 2;
			// Byte 14 is the UTF-16 code-unit count, cut to one byte, so strings over 255 units
			// lose their high bits here.
			recordData[num + 2] = (byte)(bytes.Length / 2);
			// Byte 15 is set to 1 only when the text contains neither '?' nor '*'.
			if (text.IndexOf('?') < 0 && text.IndexOf('*') < 0)
			{
				recordData[num + 3] = 1;
			}
			num += 10;
			recordData[num++] = 1;
			Array.Copy(bytes, 0, recordData, num, bytes.Length);
		}

		/// <summary>
		/// Date criterion of Length 36. Year, month, hour, minute and second take 2 bytes each at
		/// 12, 14, 20, 22 and 24, and Day takes 4 bytes at 16.
		/// </summary>
		internal void SetDateCriterion(FilterColumn filterColumn, DateTimeGroupItem dateTimeGroupItem)
		{
			SetLength((short)(Length + 24));
			recordData = new byte[(int)Length];
			int num = WriteHeader(filterColumn.FilterColumns.AutoFilter.GetCellArea());
			Array.Copy(BitConverter.GetBytes((short)dateTimeGroupItem.Year), 0, recordData, num, 2);
			Array.Copy(BitConverter.GetBytes((short)dateTimeGroupItem.Month), 0, recordData, num + 2, 2);
			Array.Copy(BitConverter.GetBytes(dateTimeGroupItem.Day), 0, recordData, num + 4, 4);
			Array.Copy(BitConverter.GetBytes((short)dateTimeGroupItem.Hour), 0, recordData, num + 8, 2);
			Array.Copy(BitConverter.GetBytes((short)dateTimeGroupItem.Minute), 0, recordData, num + 10, 2);
			Array.Copy(BitConverter.GetBytes((short)dateTimeGroupItem.Second), 0, recordData, num + 12, 2);
			num += 20;
			int num2 = 0;
			// The grouping code goes at byte 32. Any grouping type not listed here, Year included,
			// leaves it zero.
			switch (dateTimeGroupItem.DateTimeGroupingType)
			{
			case DateTimeGroupingType.Day:
				num2 = 2;
				break;
			case DateTimeGroupingType.Hour:
				num2 = 3;
				break;
			case DateTimeGroupingType.Minute:
				num2 = 4;
				break;
			case DateTimeGroupingType.Month:
				num2 = 1;
				break;
			case DateTimeGroupingType.Second:
				num2 = 5;
				break;
			}
			if (num2 != 0)
				Array.Copy(BitConverter.GetBytes(num2), 0, recordData, num, 4);
		}

		/// <summary>
		/// Blank criterion of Length 22: byte 12 is 12 and byte 13 is 2 after the header.
		/// </summary>
		internal void SetBlankCriterion(FilterColumn filterColumn)
		{
			SetLength((short)(Length + 10));
			recordData = new byte[(int)Length];
			int num = WriteHeader(filterColumn.FilterColumns.AutoFilter.GetCellArea());
			recordData[num] = 12;
			recordData[num + 1] = 2;
		}

		/// <summary>
		/// Same layout as AutoFilterRecord's header, except that bytes 0 and 1 hold 2175.
		/// </summary>
		private int WriteHeader(CellArea cellArea)
		{
			recordData[0] = 127;
			recordData[1] = 8;
			recordData[2] = 1;
			Array.Copy(BitConverter.GetBytes(cellArea.StartRow), 0, recordData, 4, 2);
			Array.Copy(BitConverter.GetBytes(cellArea.EndRow), 0, recordData, 6, 2);
			Array.Copy(BitConverter.GetBytes(cellArea.StartColumn), 0, recordData, 8, 2);
			Array.Copy(BitConverter.GetBytes(cellArea.EndColumn), 0, recordData, 10, 2);
			return 12;
		}
	}
	/// <summary>
	/// Record with one conditional-format rule's extended data; bytes 0 and 1 of its payload repeat
	/// its code, 2171.
	/// </summary>
	internal class ConditionalFormatRecord : RecordBase
	{
		internal ConditionalFormatRecord()
		{
			SetCode(2171);
		}

		/// <summary>
		/// recordData is sized from 26 + GetFormattingSize() + 17, so that sum must cover everything WriteFormatting
		/// and WriteTemplateParameters write.
		/// </summary>
		internal void SetFormatCondition(FormatConditionEntry entry)
		{
			// Offsets: 16 is the format id, 18 the rule index, 20 the operator code, 21 the
			// template, 22 and 23 the priority, 24 the flags, and 25 marks whether formatting
			// follows.
			FormatCondition formatCondition = entry.rule;
			int num = 18;
			num = 26;
			if (entry.formatExtension != null)
			{
				num += entry.GetFormattingSize();
			}
			num += 17;
			SetLength((short)num);
			recordData = new byte[num];
			recordData[0] = 123;
			recordData[1] = 8;
			int num2 = 12;
			num2 = 16;
			Array.Copy(BitConverter.GetBytes((short)entry.conditionalFormatId), 0, recordData, 16, 2);
			num2 = 18;
			Array.Copy(BitConverter.GetBytes((short)entry.ruleIndex), 0, recordData, 18, 2);
			num2 = 20;
			// The operator code is kept only for CellValue rules; every other type writes 0.
			recordData[20] = FormatConditionRecord.ToOperatorCode((formatCondition.Type == FormatConditionType.CellValue) ? formatCondition.Operator : OperatorType.None);
			num2++;
			recordData[num2] = (byte)FormatConditionWriter.GetTemplate(formatCondition);
			num2++;
			Array.Copy(BitConverter.GetBytes((ushort)formatCondition.Priority), 0, recordData, num2, 2);
			num2 += 2;
			// Bit 1 of the flags byte is always set, and bit 2 is added when StopIfTrue is true.
			recordData[num2] = 1;
			if (formatCondition.StopIfTrue)
			{
				recordData[num2] |= 2;
			}
			num2++;
			// Without a formatExtension, byte 25 stays zero and the template parameters start at
			// 26.
			if (entry.formatExtension != null)
			{
				recordData[num2] = 1;
				num2++;
				num2 = FormatConditionWriter.WriteFormatting(entry.differentialFormat, entry.formatExtension, recordData, num2);
			}
			else
			{
				num2++;
			}
			num2 = FormatConditionWriter.WriteTemplateParameters(formatCondition, recordData, num2);
		}

		/// <summary>
		/// Payload of 18 zero bytes except the code bytes at 0 and 1, a 1 at byte 12, and the
		/// priority at 16 and 17.
		/// </summary>
		internal void SetPriorityIndex(int priority)
		{
			SetLength(18);
			recordData = new byte[(int)Length];
			recordData[0] = 123;
			recordData[1] = 8;
			recordData[12] = 1;
			Array.Copy(BitConverter.GetBytes((ushort)priority), 0, recordData, 16, 2);
		}
	}
	/// <summary>
	/// Record for one conditional-format rule with its formulas.
	/// </summary>
	internal class FormatConditionRecord : RecordBase
	{
		internal FormatConditionRecord()
		{
			SetCode(433);
		}

		/// <summary>
		/// Layout: byte 0 is the type (1 CellValue, 2 Expression, 0 for others), byte 1 the
		/// operator code, 2-3 and 4-5 the sizes of the two formulas, then the differential format
		/// and the formulas.
		/// </summary>
		internal void SetConditionData(FormatConditionEntry entry)
		{
			FormatCondition formatCondition = entry.rule;
			// 6 header bytes plus differentialFormat, or 6 zero bytes in its place. Formula arrays lose
			// their 2-byte prefix, so a 10-byte formula with no differentialFormat gives 12 + 8 = 20.
			int num = ((entry.differentialFormat != null) ? (entry.differentialFormat.Length + 6) : 12);
			int num2 = 0;
			int num3 = 0;
			FormatConditionType formatConditionType = formatCondition.Type;
			OperatorType operatorType = formatCondition.Operator;
			byte[] array;
			// A precompiled expressionFormula overrides the rule's own type, and ParseFormulas is
			// then not called.
			if (entry.expressionFormula != null)
			{
				formatConditionType = FormatConditionType.Expression;
				array = entry.expressionFormula;
			}
			else
			{
				formatCondition.ParseFormulas();
				array = formatCondition.GetParsedFormula1();
			}
			if (formatConditionType == FormatConditionType.Expression)
			{
				operatorType = OperatorType.None;
			}
			num += array.Length - 2;
			num2 = array.Length - 2;
			// A second formula is sized only for CellValue Between or NotBetween with GetParsedFormula2
			// present.
			if (formatConditionType == FormatConditionType.CellValue && formatCondition.GetParsedFormula2() != null && (operatorType == OperatorType.Between || operatorType == OperatorType.NotBetween))
			{
				num += formatCondition.GetParsedFormula2().Length - 2;
				num3 = formatCondition.GetParsedFormula2().Length - 2;
			}
			SetLength((short)num);
			recordData = new byte[(int)Length];
			int num4 = 0;
			switch (formatConditionType)
			{
			case FormatConditionType.CellValue:
				recordData[num4] = 1;
				break;
			case FormatConditionType.Expression:
				recordData[num4] = 2;
				break;
			}
			recordData[num4 + 1] = ToOperatorCode(operatorType);
			num4 += 2;
			Array.Copy(BitConverter.GetBytes((short)num2), 0, recordData, num4, 2);
			Array.Copy(BitConverter.GetBytes((short)num3), 0, recordData, num4 + 2, 2);
			num4 += 4;
			if (entry.differentialFormat != null)
			{
				Array.Copy(entry.differentialFormat.Data, 0, recordData, num4, entry.differentialFormat.Length);
				num4 += entry.differentialFormat.Length;
			}
			else
			{
				num4 += 6;
			}
			// Only bytes from index 2 onward are copied, matching the sizes written at offsets 2
			// and 4.
			Array.Copy(array, 2, recordData, num4, array.Length - 2);
			num4 += array.Length - 2;
			if (formatConditionType == FormatConditionType.CellValue && formatCondition.GetParsedFormula2() != null && (operatorType == OperatorType.Between || operatorType == OperatorType.NotBetween))
			{
				byte[] array2 = formatCondition.GetParsedFormula2();
				Array.Copy(array2, 2, recordData, num4, array2.Length - 2);
				num4 += array2.Length - 2;
			}
		}

		/// <summary>
		/// Maps comparison operators to codes 1 to 8. None and any other value give 0.
		/// </summary>
		internal static byte ToOperatorCode(OperatorType operatorType)
		{
			switch (operatorType)
			{
			case OperatorType.Between:
				return 1;
			case OperatorType.NotBetween:
				return 2;
			case OperatorType.Equal:
				return 3;
			case OperatorType.NotEqual:
				return 4;
			case OperatorType.GreaterThan:
				return 5;
			case OperatorType.LessThan:
				return 6;
			case OperatorType.GreaterOrEqual:
				return 7;
			case OperatorType.LessOrEqual:
				return 8;
			default:
				return 0;
			}
		}
	}
}

/*
 * Serializes a pivot auto-format record with code 2064 into a byte buffer. The buffer holds 16
 * fixed bytes plus the grand-total caption when one is set. The constructor sizes the buffer
 * before filling it. It then writes a 32-bit value from int_0 at offset 8, the numeric auto-format
 * code at offset 12, and, when a caption exists, its character count at 14 and the encoded text
 * from 16.
 */
using App.Formatting.Tokens;
using RangeModels;
using Biff8Records;
using System;
using Aspose.Cells.Pivot;

namespace PivotRecords
{
	internal class PivotAutoFormatRecord : RecordBase
	{
		internal PivotAutoFormatRecord(PivotAutoFormatData autoFormatData)
		{
			SetCode(2064);
			SetLength(16);
			string text = autoFormatData.grandTotalCaption;
			if (text != null)
			{
				// The caption adds GetStoredLength bytes to the 16 fixed bytes; a null caption
				// leaves the length at 16.
				SetLength((short)(this.Length + (short)NumberParser.GetStoredLength(text)));
			}
			this.recordData = new byte[(int)this.Length];
			// Bytes 0 and 1 repeat the record code in little-endian order: 16 + 8 * 256 = 2064.
			// Bytes 2 to 7 stay zero.
			this.recordData[0] = 16;
			this.recordData[1] = 8;
			int value = autoFormatData.int_0;
			Array.Copy(BitConverter.GetBytes(value), 0, this.recordData, 8, 4);
			// Only the low two of the int's four bytes are copied; for Report1 that is 4096.
			Array.Copy(BitConverter.GetBytes(PivotAutoFormatRecord.GetAutoFormatCode(autoFormatData.AutoFormatType)), 0, this.recordData, 12, 2);
			if (text != null)
			{
				Array.Copy(BitConverter.GetBytes(text.Length), 0, this.recordData, 14, 2);
				CompressedStringReader.WriteString(this.recordData, 16, text);
			}
		}

		/// <summary>
		/// Report1 through Table10 map to consecutive codes 4096 to 4115, and None maps to 4117.
		/// Classic and every unlisted value return 1.
		/// </summary>
		private static int GetAutoFormatCode(PivotTableAutoFormatType autoFormatType)
		{
			switch (autoFormatType)
			{
			case PivotTableAutoFormatType.None:
				return 4117;
			case PivotTableAutoFormatType.Classic:
				return 1;
			case PivotTableAutoFormatType.Report1:
				return 4096;
			case PivotTableAutoFormatType.Report2:
				return 4097;
			case PivotTableAutoFormatType.Report3:
				return 4098;
			case PivotTableAutoFormatType.Report4:
				return 4099;
			case PivotTableAutoFormatType.Report5:
				return 4100;
			case PivotTableAutoFormatType.Report6:
				return 4101;
			case PivotTableAutoFormatType.Report7:
				return 4102;
			case PivotTableAutoFormatType.Report8:
				return 4103;
			case PivotTableAutoFormatType.Report9:
				return 4104;
			case PivotTableAutoFormatType.Report10:
				return 4105;
			case PivotTableAutoFormatType.Table1:
				return 4106;
			case PivotTableAutoFormatType.Table2:
				return 4107;
			case PivotTableAutoFormatType.Table3:
				return 4108;
			case PivotTableAutoFormatType.Table4:
				return 4109;
			case PivotTableAutoFormatType.Table5:
				return 4110;
			case PivotTableAutoFormatType.Table6:
				return 4111;
			case PivotTableAutoFormatType.Table7:
				return 4112;
			case PivotTableAutoFormatType.Table8:
				return 4113;
			case PivotTableAutoFormatType.Table9:
				return 4114;
			case PivotTableAutoFormatType.Table10:
				return 4115;
			default:
				return 1;
			}
		}
	}
}

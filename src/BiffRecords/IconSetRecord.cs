/*
 * Writes an icon's set code from EnumConverter at offset 4 and its index at offset 8 of a 12-byte
 * payload.
 */
using System;
using Aspose.Cells;
using PivotTableWriting;
namespace BiffRecords
{
	internal class IconSetRecord : BinaryRecord
	{
		internal IconSetRecord(ConditionalFormattingIcon icon)
		{
			Code = 1112;
			ExtraBytes = new byte[12];
			Array.Copy(BitConverter.GetBytes(EnumConverter.ToIconSetCode(icon.Type)), 0, ExtraBytes, 4, 4);
			Array.Copy(BitConverter.GetBytes(icon.Index), 0, ExtraBytes, 8, 4);
		}
	}
}

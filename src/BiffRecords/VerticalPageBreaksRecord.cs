/*
 * Builds an 8-byte record from a vertical page break collection.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class VerticalPageBreaksRecord : BinaryRecord
	{
		internal VerticalPageBreaksRecord(VerticalPageBreakCollection pageBreaks)
		{
			this.Code = 394;
			this.ExtraBytes = new byte[8];
			// Only the break count is stored, written identically at offsets 0 and 4. No
			// individual break positions are included.
			Array.Copy(BitConverter.GetBytes(pageBreaks.Count), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(pageBreaks.Count), 0, this.ExtraBytes, 4, 4);
		}
	}
}

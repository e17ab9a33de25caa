using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of the row page breaks (392): their count and how many were set by hand.
	/// </summary>
	internal class BeginRowBreaksRecord : BinaryRecord
	{
		internal BeginRowBreaksRecord(HorizontalPageBreakCollection pageBreaks)
		{
			this.Code = 392;
			this.ExtraBytes = new byte[8];
			Array.Copy(BitConverter.GetBytes(pageBreaks.Count), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(pageBreaks.Count), 0, this.ExtraBytes, 4, 4);
		}
	}
}

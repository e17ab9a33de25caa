using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A range of a consolidation (217): the page item it stands for and the range.
	/// </summary>
	internal class SourceIndexRecord : BinaryRecord
	{
		internal SourceIndexRecord(int itemIndex, WorksheetSource source)
		{
			this.Code = 217;
			this.ExtraBytes = new byte[4 + 16 + 4 + ((source.sheetName == null) ? 0 : source.sheetName.Length * 2)];
			Array.Copy(BitConverter.GetBytes(itemIndex), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteCellArea(source.area, this.ExtraBytes, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 20, source.sheetName);
		}
	}
}

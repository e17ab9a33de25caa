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
			this.ExtraBytes = new byte[4 + 16 + 4 + ((source.string_0 == null) ? 0 : source.string_0.Length * 2)];
			Array.Copy(BitConverter.GetBytes(itemIndex), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteCellArea(source.cellArea_0, this.ExtraBytes, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 20, source.string_0);
		}
	}
}

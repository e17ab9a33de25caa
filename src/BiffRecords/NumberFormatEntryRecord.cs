using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A number format of the styles part (44): its id and format code.
	/// </summary>
	internal class NumberFormatEntryRecord : BinaryRecord
	{
		internal NumberFormatEntryRecord(int id, string code)
		{
			this.Code = 44;
			this.ExtraBytes = new byte[2 + 4 + code.Length * 2];
			this.ExtraBytes[0] = (byte)id;
			this.ExtraBytes[1] = (byte)(id >> 8);
			RecordHelpers.WriteString(this.ExtraBytes, 2, code);
		}
	}
}

using System;
using Aspose.Cells;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a pivot cache definition (179): the versions that refreshed it, the refresh date, its flags, its record count and id, and who refreshed it.
	/// </summary>
	internal class PivotTableInfoRecord : BinaryRecord
	{
		internal PivotTableInfoRecord(PivotTableData data)
		{
			this.Code = 179;
			string user = data.refreshedBy;
			this.ExtraBytes = new byte[20 + 4 + ((user == null) ? 0 : user.Length * 2)];
			this.ExtraBytes[0] = 3;
			this.ExtraBytes[1] = 3;
			Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime(data.refreshDate, false)), 0, this.ExtraBytes, 2, 8);
			// Saved records (1), refresh on load (4) and refresh enabled (0x20) move to the file's
			// saveData (bit 0), refreshOnLoad (bit 2) and enableRefresh (bit 4).
			int flags = 0;
			if ((data.flags & 1) != 0)
			{
				flags |= 1;
			}
			if ((data.flags & 4) != 0)
			{
				flags |= 4;
			}
			if ((data.flags & 0x20) != 0)
			{
				flags |= 0x10;
			}
			this.ExtraBytes[10] = (byte)flags;
			Array.Copy(BitConverter.GetBytes(data.recordCount), 0, this.ExtraBytes, 12, 4);
			Array.Copy(BitConverter.GetBytes(data.streamId), 0, this.ExtraBytes, 16, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 20, user);
		}
	}
}

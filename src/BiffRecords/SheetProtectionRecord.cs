using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The sheet protection (535): password hash, locked flag and what stays forbidden.
	/// </summary>
	internal class SheetProtectionRecord : BinaryRecord
	{
		internal SheetProtectionRecord(Protection protection)
		{
			this.Code = 535;
			this.ExtraBytes = new byte[66];
			Array.Copy(BitConverter.GetBytes(protection.ushort_0), 0, this.ExtraBytes, 0, 2);
			this.ExtraBytes[2] = 1;
			for (int i = 0; i < 15; i++)
			{
				if (!protection.allowedActions[i])
				{
					this.ExtraBytes[6 + i * 4] = 1;
				}
			}
		}
	}
}

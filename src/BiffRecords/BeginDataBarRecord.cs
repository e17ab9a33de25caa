using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a data bar (467, or 1153 in the 2010 form): shortest and longest bar, and in the 2010 form the border, gradient, direction and negative bar settings.
	/// </summary>
	internal class BeginDataBarRecord : BinaryRecord
	{
		internal BeginDataBarRecord(DataBar dataBar, bool extended)
		{
			if (!extended)
			{
				this.Code = 467;
				this.ExtraBytes = new byte[3];
				this.ExtraBytes[0] = (byte)dataBar.MinLength;
				this.ExtraBytes[1] = (byte)dataBar.MaxLength;
				this.ExtraBytes[2] = 1;
				return;
			}
			this.Code = 1153;
			this.ExtraBytes = new byte[12];
			Array.Copy(BitConverter.GetBytes(dataBar.MinLength), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(dataBar.MaxLength), 0, this.ExtraBytes, 4, 4);
			int flags = 1 | 2;
			if (dataBar.BarBorder.Type == DataBarBorderType.DataBarBorderSolid)
			{
				flags |= 4;
			}
			if (dataBar.NegativeBarFormat.ColorType == NegativeBarColorType.SameAsPositive)
			{
				flags |= 8;
			}
			if (dataBar.NegativeBarFormat.BorderColorType == NegativeBarColorType.SameAsPositive)
			{
				flags |= 0x10;
			}
			this.ExtraBytes[8] = (byte)flags;
			this.ExtraBytes[9] = (byte)dataBar.AxisPosition;
		}
	}
}

using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of an icon set (465, or 1154 in the 2010 form): the set, and whether it is reversed or shows icons only.
	/// </summary>
	internal class BeginIconSetRecord : BinaryRecord
	{
		private bool extended;

		internal BeginIconSetRecord(bool extended)
		{
			this.extended = extended;
			this.Code = extended ? 1154 : 465;
		}

		internal void SetData(IconSet iconSet)
		{
			this.ExtraBytes = new byte[8];
			Array.Copy(BitConverter.GetBytes(EnumConverter.ToIconSetCode(iconSet.Type)), 0, this.ExtraBytes, 0, 4);
			int flags = iconSet.Reverse ? 2 : 0;
			if (this.extended && iconSet.IsCustom)
			{
				flags |= 4;
			}
			this.ExtraBytes[4] = (byte)flags;
		}
	}
}

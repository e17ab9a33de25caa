using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// An icon filter (1091): the icon set and the icon kept.
	/// </summary>
	internal class IconFilterRecord : BinaryRecord
	{
		internal IconFilterRecord()
		{
			this.Code = 1091;
		}

		internal void SetData(IconFilter filter)
		{
			this.ExtraBytes = new byte[8];
			Array.Copy(BitConverter.GetBytes(EnumConverter.ToIconSetCode(filter.IconSetType)), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(filter.IconId), 0, this.ExtraBytes, 4, 4);
		}
	}
}

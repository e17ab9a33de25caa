using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a custom view of the sheet (423): its id, zoom and flags.
	/// </summary>
	internal class BeginCustomViewRecord : BinaryRecord
	{
		internal BeginCustomViewRecord(CustomView view)
		{
			this.Code = 423;
			this.ExtraBytes = new byte[24];
			Array.Copy(view.guid_0.ToByteArray(), 0, this.ExtraBytes, 0, 16);
			Array.Copy(BitConverter.GetBytes(view.int_0), 0, this.ExtraBytes, 16, 4);
			if (view.bool_0)
			{
				this.ExtraBytes[20] = 1;
			}
		}
	}
}

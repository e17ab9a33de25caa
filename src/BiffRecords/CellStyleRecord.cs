using System;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A named cell style of the styles part (48): its style format, built-in number and name.
	/// </summary>
	internal class CellStyleRecord : BinaryRecord
	{
		internal CellStyleRecord(string name, int format, int builtIn)
		{
			this.Code = 48;
			this.ExtraBytes = new byte[8 + 4 + name.Length * 2];
			Array.Copy(BitConverter.GetBytes(format), 0, this.ExtraBytes, 0, 4);
			this.ExtraBytes[4] = 1;
			this.ExtraBytes[6] = (byte)builtIn;
			this.ExtraBytes[7] = 0xFF;
			RecordHelpers.WriteString(this.ExtraBytes, 8, name);
		}
	}
}

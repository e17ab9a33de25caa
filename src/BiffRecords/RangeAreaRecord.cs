/*
 * Builds a nine-byte record with code 259 from a RangeArea. It holds the low byte of Flag, then
 * FirstRow and LastRow widened to four bytes each.
 */
using System;
using System.Text;
using RangeModels;

namespace BiffRecords
{
	internal class RangeAreaRecord : BinaryRecord
	{
		internal RangeAreaRecord(RangeArea area)
		{
			this.Code = 259;
			this.ExtraBytes = new byte[9];
			Array.Copy(BitConverter.GetBytes(area.Flag), 0, this.ExtraBytes, 0, 1);
			Array.Copy(BitConverter.GetBytes((int)area.FirstRow), 0, this.ExtraBytes, 1, 4);
			Array.Copy(BitConverter.GetBytes((int)area.LastRow), 0, this.ExtraBytes, 5, 4);
		}
	}

}

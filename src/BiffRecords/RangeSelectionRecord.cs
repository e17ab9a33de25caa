/*
 * Builds a six-byte record with code 255 from a RangeReference. Bytes 0–3 hold FirstIndex. Byte 4
 * holds the second index, and byte 5 is a flag byte.
 */
using System;
using System.Text;
using RangeModels;

namespace BiffRecords
{
	internal class RangeSelectionRecord : BinaryRecord
	{
		internal RangeSelectionRecord(RangeReference reference)
		{
			this.Code = 255;
			this.ExtraBytes = new byte[6];
			Array.Copy(BitConverter.GetBytes((int)reference.FirstIndex), 0, this.ExtraBytes, 0, 4);
			// The 65535 sentinel set by the single-index constructor is written as 1. Any other
			// value keeps only its low byte.
			if (reference.SecondIndex == 65535)
			{
				this.ExtraBytes[4] = 1;
			}
			else
			{
				Array.Copy(BitConverter.GetBytes(reference.SecondIndex), 0, this.ExtraBytes, 4, 1);
			}
			// Byte 5 becomes 1 only when bit 2 of Flags is set.
			if ((reference.Flags & 2) != 0)
			{
				this.ExtraBytes[5] = 1;
			}
		}
	}

}

/*
 * Builds record 245: a 4-byte -1, then the formula bytes framed by their 4-byte length and 4
 * trailing zero bytes, or 8 zero bytes without a formula.
 */
using System;
using RangeModels;

namespace BiffRecords
{
	internal class PivotSourceRecord : BinaryRecord
	{
		internal PivotSourceRecord(PivotSourceBlock sourceBlock)
		{
			this.Code = 245;
			int size = 4;
			if (sourceBlock.formulaData != null)
			{
				// Example: 10 formula bytes give 4 + 4 + 10 + 4 = 22 bytes.
				size += 4 + sourceBlock.formulaData.Length + 4;
			}

			else
			{
				size += 8;
			}
			this.ExtraBytes = new byte[size];
			Array.Copy(BitConverter.GetBytes(-1), 0, this.ExtraBytes, 0, 4);
			if (sourceBlock.formulaData != null)
			{
				Array.Copy(BitConverter.GetBytes(sourceBlock.formulaData.Length), 0, this.ExtraBytes, 4, 4);
				Array.Copy(sourceBlock.formulaData, 0, this.ExtraBytes, 8, sourceBlock.formulaData.Length);
			}
		}
	}
}

/*
 * Packs a DxfReference into 6 bytes: Flags as two bytes, then DxfIndex, which is -1 while no style
 * is attached.
 */
using System;
using RangeModels;
namespace BiffRecords
{
	internal class DxfIndexRecord : BinaryRecord
	{
		internal DxfIndexRecord(DxfReference dxfReference)
		{
			Code = 303;
			ExtraBytes = new byte[6];
			Array.Copy(BitConverter.GetBytes((short)dxfReference.Flags), 0, ExtraBytes, 0, 2);
			Array.Copy(BitConverter.GetBytes(dxfReference.DxfIndex), 0, ExtraBytes, 2, 4);
		}
	}
}

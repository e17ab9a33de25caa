/*
 * Writes record 245 as one 16-bit value per list entry, converted with IntToShort. An empty list
 * gives an empty payload.
 */
using Biff8Records;
using System;
using System.Collections;

namespace PivotRecords
{
	internal class PivotIndexListRecord : RecordBase
	{
		internal PivotIndexListRecord(ArrayList indexes)
		{
			SetCode(245);
			int size = 2 * indexes.Count;
			SetLength((short)size);
			this.recordData = new byte[(int)this.Length];
			int offset = 0;
			for (int i = 0; i < indexes.Count; i++)
			{
				// Each element is unboxed as int, so an entry that is not a boxed int throws
				// InvalidCastException.
				Array.Copy(BitConverter.GetBytes(App.Helpers.ValueConverter.IntToShort((int)indexes[i])), 0, this.recordData, offset, 2);
				offset += 2;
			}
		}
	}
}

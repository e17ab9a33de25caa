/*
 * Writes record code 180 as one 16-bit BaseIndex per pivot field, in collection order. The length
 * is twice Count, so an empty collection gives an empty payload.
 */
using RangeModels;
using Biff8Records;
using System;
using Aspose.Cells.Pivot;

namespace PivotRecords
{
	internal class PivotFieldIndexRecord : RecordBase
	{
		internal PivotFieldIndexRecord()
		{
			SetCode(180);
		}

		internal void Populate(PivotFieldCollection fields)
		{
			SetLength((short)(fields.Count * 2));
			this.recordData = new byte[(int)this.Length];
			int offset = 0;
			// The loop walks fields.fields while the buffer was sized from Count, so the two must
			// agree.
			foreach (PivotField pivotField in fields.fields)
			{
				Array.Copy(BitConverter.GetBytes((short)pivotField.BaseIndex), 0, this.recordData, offset, 2);
				offset += 2;
			}
		}
	}
}

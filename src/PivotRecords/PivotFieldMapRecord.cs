/*
 * Builds record 182 with one 6-byte entry per pivot field. Each entry holds the field's BaseIndex,
 * the short_0 value of its class1629_0, and a running position.
 */
using RangeModels;
using Biff8Records;
using System;
using Aspose.Cells.Pivot;

namespace PivotRecords
{
	internal class PivotFieldMapRecord : RecordBase
	{
		internal PivotFieldMapRecord()
		{
			method_2(182);
		}

		internal void Populate(PivotFieldCollection fields)
		{
			method_0((short)(6 * fields.Count));
			this.byte_0 = new byte[(int)this.Length];
			int offset = 0;
			// The position starts at fields.int_0 and rises by one per field, so a start of 3 with
			// three fields writes 3, 4 and 5.
			int position = fields.int_0;
			foreach (PivotField pivotField in fields.arrayList_0)
			{
				Array.Copy(BitConverter.GetBytes((short)pivotField.BaseIndex), 0, this.byte_0, offset, 2);
				Array.Copy(BitConverter.GetBytes(pivotField.class1629_0.short_0), 0, this.byte_0, offset + 2, 2);
				// Only the low two bytes of the int position are written.
				Array.Copy(BitConverter.GetBytes(position++), 0, this.byte_0, offset + 4, 2);
				offset += 6;
			}
		}
	}
}

/*
 * Packs a date grouping item into a 24-byte body. Year and month go at 0 and 2, the day in four
 * bytes at 4, and hour, minute and second as two-byte values at 8, 10 and 12. Bytes 14-19 stay
 * zero, and the grouping code goes at 20.
 */
using System;
using System.Text;
using Aspose.Cells;
using PivotTableWriting;

namespace BiffRecords
{
    class DateGroupItem : BinaryRecord
    {
        internal DateGroupItem()
        {
            this.Code = 175;
        }

        internal void SetDateGroupItem(Aspose.Cells.DateTimeGroupItem item)
        {
            this.ExtraBytes = new byte[24];
            Array.Copy(BitConverter.GetBytes((ushort)item.Year), 0, this.ExtraBytes, 0, 2);
            Array.Copy(BitConverter.GetBytes((ushort)item.Month), 0, this.ExtraBytes, 2, 2);
            Array.Copy(BitConverter.GetBytes(item.Day), 0, this.ExtraBytes, 4, 4);
            Array.Copy(BitConverter.GetBytes((ushort)item.Hour), 0, this.ExtraBytes, 8, 2);
            Array.Copy(BitConverter.GetBytes((ushort)item.Minute), 0, this.ExtraBytes, 10, 2);
            Array.Copy(BitConverter.GetBytes((ushort)item.Second), 0, this.ExtraBytes, 12, 2);
            Array.Copy(BitConverter.GetBytes(EnumConverter.GetDateTimeGroupingCode(item.DateTimeGroupingType)), 0, this.ExtraBytes, 20, 4);
        }
    }
}

/*
 * Writes a dynamic filter as 21 bytes: the type code at 0, a flag at 4 set when MaxValue is
 * present, Value as a double at 5, and MaxValue at 13.
 */
using System;
using System.Text;
using PivotTableWriting;

namespace BiffRecords
{
    class DynamicFilterRecord: BinaryRecord
    {
        internal DynamicFilterRecord()
        {
            this.Code = 0x00AB;
        }

        internal void SetDynamicFilter(Aspose.Cells.DynamicFilter df)
        {
            this.ExtraBytes = new byte[21];
            Array.Copy(BitConverter.GetBytes(EnumConverter.GetDynamicFilterCode(df.DynamicFilterType)), 0, this.ExtraBytes, 0, 4);

            if (df.MaxValue != null)
                this.ExtraBytes[4] =  1;
            Array.Copy(BitConverter.GetBytes((double)df.Value), 0, this.ExtraBytes, 5, 8);
            if (df.MaxValue != null)
                Array.Copy(BitConverter.GetBytes((double) df.MaxValue), 0, this.ExtraBytes, 13, 8);
        }
    }
}

/*
 * Fills an 8-byte body for a color filter: the filter's ARGB value goes in bytes 0-3, and byte 4
 * is set to 1 when filtering by fill color, else left 0.
 */
using System;
using System.Text;

namespace BiffRecords
{
    class ColorFilterRecord : BinaryRecord
    {
        internal ColorFilterRecord()
        {
            this.Code = 168;
        }

        internal void SetColorFilter(Aspose.Cells.ColorFilter cf)
        {
            this.ExtraBytes = new byte[8];

            Array.Copy(BitConverter.GetBytes(cf.GetARGB()), 0, this.ExtraBytes, 0, 4);
           
            if (cf.FilterByFillColor)
                this.ExtraBytes[4] = 1;
        }
    }
}

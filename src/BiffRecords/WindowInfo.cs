/*
 * Lists the workbook's sheet keys: a four-byte count, then twelve bytes per key for Major, Minor
 * and Revision. Two keys give 28 bytes.
 */
using System;
using System.Text;
using App.Formatting.Tokens;

namespace BiffRecords
{
    class WindowInfo : BinaryRecord
    {
        internal WindowInfo(Aspose.Cells.WorksheetCollection wsc)
        {
            this.Code = 362;
            int n = 0, size = wsc.GetSheetKeys().Length;
            this.ExtraBytes = new byte[4 + size * 3*4];
            Array.Copy(BitConverter.GetBytes(size), 0, this.ExtraBytes, 0, 4);
            n = 4;
            for (int i = 0; i < size; i++)
            {
                CompositeKey key = wsc.GetSheetKeys()[i];
                // Each part is cut to a short and then sign-extended, so 65535 is written as -1
                // and 70000 as 4464.
                Array.Copy(BitConverter.GetBytes((int)(short)key.Major), 0, this.ExtraBytes, n, 4);
                n += 4;
                Array.Copy(BitConverter.GetBytes((int)(short)key.Minor), 0, this.ExtraBytes, n, 4);
                n += 4;
                Array.Copy(BitConverter.GetBytes((int)(short)key.Revision), 0, this.ExtraBytes, n, 4);
                n += 4;
            }

        }

    }
}

using System;
using System.Text;
using Aspose.Cells;

namespace Biff8Records
{
    internal class IdentifierRecord: RecordBase
    {
        internal IdentifierRecord(int value)
        {
            SetCode(449);
            SetLength(8);
            byte_0 = new byte[8];
            byte_0[0] = 193;
            byte_0[1] = 1;
            byte_0[4] = 34;
            byte_0[5] = 190;
            byte_0[6] = 1;
            // The value fills bytes 4 to 7 in platform byte order; bytes 2 and 3 stay zero.
            System.Array.Copy(System.BitConverter.GetBytes(value), 0, byte_0, 4, 4);
        }
    }
}

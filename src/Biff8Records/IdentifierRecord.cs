/*
 * Builds an eight-byte record with code 449 that carries the given int in bytes 4–7.
 */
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
            recordData = new byte[8];
            recordData[0] = 193;
            recordData[1] = 1;
            recordData[4] = 34;
            recordData[5] = 190;
            recordData[6] = 1;
            // This copy replaces the three constant bytes just set at offsets 4–6.
            System.Array.Copy(System.BitConverter.GetBytes(value), 0, recordData, 4, 4);
        }
    }
}

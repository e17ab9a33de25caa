/*
 * Writes sheet protection in ten bytes: a two-byte value from GetPlainValue at 0, byte 2 set to 1
 * when content editing is not allowed, and byte 6 set to 1 when object editing is not allowed.
 */
using System;
using System.Text;
using Aspose.Cells;

namespace BiffRecords
{
    /// <summary>
    /// Sheet protection
    /// </summary>
    class ProtectionRecord : BinaryRecord
    {
        internal ProtectionRecord(Protection prt)
        {
            this.Code = 0x029D;
            this.ExtraBytes = new byte[10];
            Array.Copy(BitConverter.GetBytes(prt.GetPlainValue()), 0, this.ExtraBytes, 0, 2);
            if (!prt.AllowEditingContent)
                this.ExtraBytes[2] = 1;
            if (!prt.AllowEditingObject)
                this.ExtraBytes[6] = 1;
        }
    }
}

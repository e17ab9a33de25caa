/*
 * Builds an eight-byte record with code 219 from an SxRng. It holds m_imoMaxPosItem in bytes 0–3,
 * then m_iMaxDocRecord in bytes 4–7.
 */
using System;
using System.Text;
using Aspose.Cells.Pivot;

namespace BiffRecords
{
    internal class SxRangeRecord : BinaryRecord
    {
        internal SxRangeRecord(SxRng sxRng)
        {
            Code = 219;
            ExtraBytes = new byte[8];
            Array.Copy(BitConverter.GetBytes(sxRng.m_imoMaxPosItem), 0, ExtraBytes, 0, 4);
            Array.Copy(BitConverter.GetBytes(sxRng.m_iMaxDocRecord), 0, ExtraBytes, 4, 4);
        }
    }

}

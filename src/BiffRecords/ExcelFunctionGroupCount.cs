/*
 * Builds a fixed 48-byte body: bytes 0-15 stay zero, and four strings follow.
 */
using PivotTableWriting;

namespace BiffRecords
{
    class ExcelFunctionGroupCount:BinaryRecord
    {
        internal ExcelFunctionGroupCount()
        {

            this.Code = 128;
            this.ExtraBytes = new byte[48];
            int outs = 16;
            string val = "xl";
            // Each string takes four bytes plus two per character, so the offsets run 16, 24, 30
            // and 36, and the last string ends exactly at 48.
            outs = RecordHelpers.WriteString(ExtraBytes, 16, val);
            val = "4";
            outs = RecordHelpers.WriteString(ExtraBytes, outs, val);
            val = "4";
            outs = RecordHelpers.WriteString(ExtraBytes, outs, val);
            val = "4505";
            outs = RecordHelpers.WriteString(ExtraBytes, outs, val);
        }
    }
}

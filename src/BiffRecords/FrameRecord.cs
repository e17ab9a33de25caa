/*
 * Wraps one string as the whole body, sized at four bytes plus two per character.
 */
using Aspose.Cells;
using PivotTableWriting;


namespace BiffRecords
{
    class FrameRecord : BinaryRecord
    {
        internal FrameRecord(string txt)
        {
            this.Code = 632;
            this.ExtraBytes = new byte[4 + txt.Length * 2];
            RecordHelpers.WriteString(this.ExtraBytes, 0, txt);

        }
    }
}

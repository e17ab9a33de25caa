/*
 * Stores a single string as the entire body, four bytes plus two per character long.
 */
using PivotTableWriting;


namespace BiffRecords
{
    class StringRecord : BinaryRecord
    {
        internal StringRecord(string txt)
        {
            this.Code = 550;
            this.ExtraBytes = new byte[4 + txt.Length * 2];
            RecordHelpers.WriteString(this.ExtraBytes, 0, txt);
        }
    }
}

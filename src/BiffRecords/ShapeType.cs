/*
 * Writes a worksheet's tab color and text. Bytes 0-1 stay zero, the color goes at offset 2 with
 * flag 0x40, and the text goes at 10. Text "ab" gives 18 bytes.
 */
using Aspose.Cells;
using PivotTableWriting;

namespace BiffRecords
{
    class ShapeType : BinaryRecord
    {
        internal ShapeType()
        {
            this.Code = 0x028B;
        }

        internal void SetShapeType(Worksheet ws)
        {
            string text = ws.GetText();
            int len = 14;
            if (text != null)
                len += text.Length * 2;
            this.ExtraBytes = new byte[len];
            BinaryRecord.WriteColor(this.ExtraBytes, 2, ws.internalTabColor, 0x00000040, ws.Workbook);
            RecordHelpers.WriteString(this.ExtraBytes, 10, text);
        }

    }
}
